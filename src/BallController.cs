/*
 * Drives the player ball. Every frame it pushes the parent Rigidbody forward along z, and while
 * the scene is playing and not over it turns the parent about z from A/D keys and horizontal touch
 * drags. Trigger hits decide the outcome: a wing whose value matches ballValue is hidden, scored
 * once per wing group and lit with a hit effect; a mismatched wing ends the game unless
 * SceneController.unDead is set; and a colour-change pickup hands its value and material to the
 * ball. Every part is found by fixed child indices, so the prefab layout must not change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallController : MonoBehaviour
{
    /// <summary>
    /// Compared with each touched wing's value, and used as the index into gamManager.wingMat when
    /// a colour-change pickup is hit.
    /// </summary>
    public int ballValue;
    private GameObject MainScene, hit, tail, tail2, wing, changeballcolor;
    private ParticleSystemRenderer psrHit0, psrHit20, psrHit21, psrTrail2;
    private ParticleSystem psHit0, psHit20, psHit21, effectGameOver;
    private MeshRenderer ballMesh;
    private SceneController sceneController;
    private TrailRenderer trailTal;
    private Rigidbody rig;
    private Transform hit2;
    private float speed = 20, timeOnPlay;
    private GameManager gamManager;
    private AudioController auController;
    private ScoreManager scoreManager;
    private WingController wingControllerScr;
    private WingParentCreate wingParentCreateScr;

    // Start is called before the first frame update
    void Start()
    {
        InitVairble();
    }
    #region Init

    /// <summary>
    /// Resolves everything by hierarchy position: the parent holds the Rigidbody, the hit effect at
    /// child 1, the second hit effect at child 2 and the game-over effect at child 3, while this
    /// object's children 0 and 1 are the trail and trail particles; the nearest ancestor
    /// SceneController's object must also hold AudioController and ScoreManager.
    /// </summary>
    void InitVairble()
    {
        MainScene = GetComponentInParent<SceneController>().gameObject;
        sceneController = MainScene.GetComponent<SceneController>();
        gamManager = GetComponentInParent<GameManager>();
        ballMesh = GetComponent<MeshRenderer>();
        rig = transform.parent.GetComponent<Rigidbody>();
        auController = MainScene.GetComponent<AudioController>();
        scoreManager = MainScene.GetComponent<ScoreManager>();
        hit2 = transform.parent.GetChild(2);
        hit = transform.parent.GetChild(1).gameObject;
        tail = transform.GetChild(0).gameObject;
        tail2 = transform.GetChild(1).gameObject;
        psrHit0 = hit.transform.GetChild(0).GetComponent<ParticleSystemRenderer>();
        psHit0 = hit.transform.GetChild(0).GetComponent<ParticleSystem>();
        psrHit20 = hit2.GetChild(0).GetComponent<ParticleSystemRenderer>();
        psrHit21 = hit2.GetChild(1).GetComponent<ParticleSystemRenderer>();
        psHit20 = hit2.GetChild(0).GetComponent<ParticleSystem>();
        psHit21 = hit2.GetChild(1).GetComponent<ParticleSystem>();
        effectGameOver = transform.parent.GetChild(3).GetComponent<ParticleSystem>();
        trailTal = tail.GetComponent<TrailRenderer>();
        psrTrail2 = tail2.GetComponent<ParticleSystemRenderer>();
        timeOnPlay = 0;
    }

    /// <summary>
    /// Caches the touched object's WingController; only the wing path also caches the
    /// WingParentCreate above it, which TriggerNormal and TriggerComboo read.
    /// </summary>
    void InitTriggerVairble(Collider c, bool isChange)
    {
        if (isChange)
        {
            changeballcolor = c.gameObject;
            wingControllerScr = changeballcolor.GetComponent<WingController>();
        }
        else
        {
            wing = c.gameObject;
            wingControllerScr = wing.GetComponent<WingController>();
            wingParentCreateScr = c.gameObject.GetComponentInParent<WingParentCreate>();
        }
    }

    /// <summary>
    /// Uses sharedMaterial, and refreshes the trail colours straight after so they match the new
    /// ball colour.
    /// </summary>
    public void SetBallMaterial(Material m)
    {
        ballMesh.sharedMaterial = m;
        SetColorForTail();
    }
    #endregion
    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("cube"))
        {

        }
        else if (c.CompareTag("wing"))//trigger wing
        {
            InitTriggerVairble(c, false);
            int Value = wingControllerScr.value;
            bool isBallVableChange = wingControllerScr.isChangeBallValue;
            bool isComboo = wingControllerScr.isComboo;
            // A wing flagged isChangeBallValue matches none of these branches and is ignored; a
            // matching wing plays clip 0, or clip 1 for a combo wing.
            if (Value == ballValue && isBallVableChange == false && isComboo == false)
            {
                TriggerNormal(c);
                PlayEffect(false, false);
                auController.PlayAudio(0);

            }
            else if (Value == ballValue && isBallVableChange == false && isComboo == true)
            {
                TriggerComboo(c);
                PlayEffect(false, false);
                auController.PlayAudio(1);
            }
            else if (Value != ballValue && isBallVableChange == false)
            {
                // With unDead set, a wrong-colour wing is passed through with no effect, sound or
                // game over.
                if (sceneController.unDead)
                {
                    return;
                }
                // The game-over effect sits on the parent, so it keeps playing after GameOver
                // hides this object.
                PlayEffect(true, false);
                GameOver();
                sceneController.lastWing = c.transform.parent.parent.gameObject;
                auController.PlayAudio(3);
            }

        }
        else if (c.CompareTag("changeballcolor"))//trigger change ball color
        {
            InitTriggerVairble(c, true);
            TriggerChangeColor(c);
            PlayEffect(false, true);
            auController.PlayAudio(2);
        }
        else if (c.CompareTag("miss"))
        {
            scoreManager.setTextUi(false, true, true);
        }
    }
    /// <summary>
    /// Hit effects take the ball's current colour; the tint of the second hit effect's two
    /// materials is rewritten only on a colour change.
    /// </summary>
    private void PlayEffect(bool isGameover, bool isChangeColor)
    {
        if (isGameover)
        {
            effectGameOver.Play();
        }
        else
        {
            Color color = ballMesh.sharedMaterial.color;
            // Writing to sharedMaterial changes every renderer using that material, not only this
            // effect.
            psrHit0.sharedMaterial.color = color;
            psHit0.Play();
            if (isChangeColor)
            {
                psrHit20.sharedMaterial.SetColor("_TintColor", color);
                psrHit21.sharedMaterial.SetColor("_TintColor", color);
            }
            psHit20.Play();
        }


    }
    private void SetColorForTail()
    {
        Color color = ballMesh.sharedMaterial.color;
        // The trail starts at half opacity in the ball colour; a red (1,0,0) ball gives a start
        // colour of (1,0,0,0.5).
        trailTal.startColor = new Color(color.r, color.g, color.b, 0.5f);
        psrTrail2.sharedMaterial.SetColor("_TintColor", color);
    }
    private void GameOver()
    {
        gameObject.SetActive(false);
        // A kinematic body is not moved by the velocity that MoveAndSetSpeed keeps assigning, so
        // this halts the parent.
        rig.isKinematic = true;
        sceneController.GameOver();
        print("Game Over");
    }
    private void TriggerNormal(Collider c)
    {
        // isPass marks a wing group as already scored, so any later wing of that group is hidden
        // without scoring again; CreateWingPool clears the flag when the group is pooled.
        if (wingParentCreateScr.isPass)
        {
            c.gameObject.SetActive(false);
            return;
        }
        c.gameObject.SetActive(false);

        wingParentCreateScr.isPass = true;
        scoreManager.setTextUi(false, false, false);
    }

    private void TriggerComboo(Collider c)
    {
        if (wingParentCreateScr.isPass)
        {
            c.gameObject.SetActive(false);
            return;
        }
        c.gameObject.SetActive(false);
        wingParentCreateScr.isPass = true;
        scoreManager.setTextUi(true, false,false);
        // Also hides child 3 of the wing group, the same child CreateWingPool turns off on return.
        c.transform.parent.parent.GetChild(3).gameObject.SetActive(false);
    }

    private void TriggerChangeColor(Collider c)
    {
        int value = wingControllerScr.value;
        // The ball adopts the pickup's value, so later wings must match the new value; that value
        // must be a valid wingMat index.
        ballValue = value;
        SetBallMaterial(gamManager.wingMat[value]);
        c.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        MoveAndSetSpeed();
        // A touch's deltaPosition is per frame, so drags are read here and not in FixedUpdate.
        if (!sceneController.isGameOver && sceneController.isPlay)
        {
            Touch();
        }

    }
    #region Move
    private void MoveAndSetSpeed()
    {
        if (!sceneController.isGameOver && sceneController.isPlay)
        {
            timeOnPlay += Time.deltaTime;
        }
        if (speed < 40)
        {
            speed = 28 + 2 * (int)(timeOnPlay / 20);
        }
        else
        {
            speed = 40;
        }
        speed = 40;
        // Velocity is reassigned every frame, so sideways or vertical motion from collisions never
        // lasts and the parent keeps moving along +z.
        rig.velocity = new Vector3(0, 0, speed);
    }

    /// <summary>
    /// Keyboard steering runs at the physics step; Time.deltaTime there returns the fixed step, so
    /// the turn is 200 degrees per second.
    /// </summary>
    void FixedUpdate()
    {
        if (!sceneController.isGameOver && sceneController.isPlay)
        {
            RotateBall();
        }
    }


    void RotateBall()
    {
        if (Input.GetKey("a"))
        {
            transform.parent.Rotate(new Vector3(0, 0, 200) * Time.deltaTime);
        }
        else if (Input.GetKey("d"))
        {
            transform.parent.Rotate(new Vector3(0, 0, -200) * Time.deltaTime);
        }
    }
    void Touch()
    {
        int count = Input.touchCount;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Touch t = Input.GetTouch(i);
                switch (t.phase)
                {
                    case TouchPhase.Began:   //Touch began    
                        break;
                    case TouchPhase.Moved:   //Touch move  
                        Vector2 delta = t.deltaPosition / 1.8f;
                        // Each moving finger adds its own turn: a 36-pixel horizontal drag in one
                        // frame turns the parent 20 degrees about z, and vertical movement is
                        // ignored.
                        transform.parent.Rotate(new Vector3(0, 0, delta.x));
                        break;
                    case TouchPhase.Stationary:  //Touch stationary           
                        break;
                    case TouchPhase.Ended:  //Touch ending            
                        break;
                    case TouchPhase.Canceled:    //Touch cancel         
                        break;

                }
            }
        }
    }
    #endregion
}
