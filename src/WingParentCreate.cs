/*
 * Builds a ring of segments under child 0. When isRotate is set, it spins the ring at a steady or
 * an oscillating speed, re-rolled each time the object is enabled.
 */
using UnityEngine;

public class WingParentCreate : MonoBehaviour
{
    [SerializeField]
    GameObject Wingprefab;

    float speed;
    float direct;
    float radius;
    public bool isRotate;
    public bool isPass { get; set; }


    public float time;
    float vCurrent;
    float caseMove;
    float T = 8f;
    private void Awake()
    {
        Create();
    }
    /// <summary>
    /// 15 segments, each turned 24 degrees further about z (0 to 336), cover a full circle.
    /// </summary>
    void Create()
    {

        for (int i = 0; i < 15; i++)
        {
            var go = Instantiate(Wingprefab);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, radius));
            go.transform.SetParent(transform.GetChild(0).transform, false);
            radius = radius + 24f;

        }
    }
    /// <summary>
    /// Each enable resets the state and draws a speed of 50 to 79, a direction, a period of 8 to 24
    /// and an amplitude of 2 to 5.
    /// </summary>
    private void OnEnable()
    {
        isPass = false;
        isRotate = false;
        
        transform.GetChild(0).localRotation=Quaternion.Euler(0, 0, 0);
        speed = Random.Range(50, 80);
        int rd = Random.Range(0, 2);
        T = Random.Range(8f, 24f);
        vCurrent = Random.Range(2f, 5f);
        caseMove = Random.Range(0, 2);

        if (rd == 0)
        {
            direct = 1f;
        }
        else
        {
            direct = -1f;
        }

    }
    // Update is called once per frame
    void Update()
    {

        if (isRotate)
        {
            Move();
        }
    }

    void Move()
    {
        if (caseMove == 0)
            Move1();
        else
            Move2();
    }

    void Move1()
    {
        transform.GetChild(0).Rotate(new Vector3(0, 0, speed * Time.deltaTime * direct));
    }

    /// <summary>
    /// Angular speed is vCurrent times direct times cos(2πt/T) times 50 degrees per second, so an
    /// amplitude of 4 peaks at 200 and reverses every half period.
    /// </summary>
    void Move2()
    {
        time += Time.deltaTime;
        speed = vCurrent * direct * Mathf.Cos(time * 2 * Mathf.PI / T);
        transform.GetChild(0).Rotate(new Vector3(0, 0, speed * Time.deltaTime * 50));
    }
}
