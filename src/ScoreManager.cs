/*
 * Keeps the score with a growing combo bonus, shows it, and saves the high score with PlayerPrefs
 * as soon as it is beaten.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public int score;
    public GameObject scoreText, scoreAnimation,missComboo;
    /// <summary>
    /// Points per hit: reset to 1 on a lost combo and raised by 1 per combo hit.
    /// </summary>
    int morescore = 1;

    //high score
    int highScore;
    string key_high_score = "high_score";
    // Start is called before the first frame update
    void Start()
    {
        highScore = PlayerPrefs.GetInt(key_high_score);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Combo hits add the raised bonus; for example, from bonus 1, two combo hits score 2 then 3. A
    /// miss plays the miss animation and scores nothing. A reset alone plays it too and scores 1.
    /// </summary>
    public void setTextUi(bool isComboo, bool resetComboo, bool ismiss)
    {
        if (resetComboo)
        {
            MissComboo();
            morescore = 1;
        }
        if(isComboo)
        {
            morescore++;
        }
        if(ismiss)
        {
            MissComboo();
            return;
        }
        score += morescore;
        scoreText.GetComponent<Text>().text = score.ToString();

        scoreAnimation.transform.GetChild(0).GetComponent<Text>().text = "+ " + morescore;
        //animation eat
        if(!resetComboo)
            scoreAnimation.GetComponent<Animator>().SetTrigger("eat");

        //high score

        if(score>highScore)
        {
            highScore = score;
            PlayerPrefs.SetInt(key_high_score, highScore);
        }
        
    }
    
    public void SetTextHighScore(GameObject g)
    {
        g.GetComponent<Text>().text = "HIGH : "+highScore.ToString();
    }

    public void MissComboo()
    {
        missComboo.GetComponent<Animator>().SetTrigger("miss");
    }

}
