/*
 * Generates an endless track of colored rings ahead of the ball along z and recycles the rings it
 * has passed. Start sets the ball's first color and builds five rings. After that, GenNext runs
 * every frame: it adds one ring once the ball passes the oldest queued z, and returns rings more
 * than 5 units behind the ball to the pool. setColorForWing splits each new ring's segments into
 * one to five color bands with hidden gaps, then may add a combo pair and may turn the ring into a
 * color changer. lastBallValue is the shared state: the color the generator expects the ball to
 * carry, which a color changer updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject enviroment;
    public GameObject wingPool;
    public GameObject ball;
    /// <summary>
    /// Pool that hands out rings and takes them back. It is set in Start, so CreateMap and
    /// ChangeToPool need Start to have run.
    /// </summary>
    CreateWingPool wingScr;
    /// <summary>
    /// Color the generator expects the ball to carry when it reaches the rings being built. 3-color
    /// rings and combos follow it, and a color changer replaces it.
    /// </summary>
    public int lastBallValue { get; set; }
    /// <summary>
    /// wingMat, combooWingMat and changeBallColor are indexed by color values drawn from 0 to 4, so
    /// each needs at least five entries.
    /// </summary>
    public Material[] wingMat;
    public Material[] combooWingMat;
    public Material[] changeBallColor;
    /// <summary>
    /// Rings generated so far. It gates rotation (over 20), random gaps (over 40), color changers
    /// (15 and up) and the first-ring defaults (0 to 2).
    /// </summary>
    int nGen;
    int fistBallValue;
    int changeBallTime;
    List<int> listWingMat = new List<int>();
    /// <summary>
    /// numberOfColor through rcasefor5Object are scratch state for one setColorForWing call: gap
    /// start, gap shape, visible segments colored so far, current band and gap pattern.
    /// </summary>
    int numberOfColor;
    int indexNullObject;
    int sizeNull;
    int upIndexOfListWing;
    int indexOfListWing;
    int rcasefor5Object;

    float zDirect = 20f;
    float zDelta = 50f;
    /// <summary>
    /// One entry per ring, holding zDirect just after that ring was placed, which is the z of the
    /// ring after it.
    /// </summary>
    List<float> listZDirect = new List<float>();
    int lastball = 5;
    void Start()
    {
        wingScr = wingPool.GetComponent<CreateWingPool>();
        fistBallValue = Random.Range(0, 5);
        GetComponentInChildren<BallController>().ballValue = fistBallValue;
        lastBallValue = GetComponentInChildren<BallController>().ballValue;
        GetComponentInChildren<BallController>().SetBallMaterial(wingMat[lastBallValue]);
        // Five rings are built up front; after that, GenNext adds one ring each time the ball
        // passes a queued z.
        CreateMap(5);
    }

    /// <summary>
    /// Places limit rings one gap apart. Example with the initial values: the first ring goes to z
    /// 20 and 70 is queued, then the second goes to 70 and 120 is queued.
    /// </summary>
    public void CreateMap(int limit)
    {
        for (int i = 0; i < limit; i++)
        {
            GameObject child = wingScr.getWing();
            // Past 20 rings, a ring spins with chance 7 in 10, since r is 0 to 9.
            if (nGen > 20)
            {
                int r = Random.Range(0, 10);
                if (r < 7)
                    child.GetComponent<WingParentCreate>().isRotate = true;
            }
            child.transform.localPosition = new Vector3(0, 0, zDirect);
            child.transform.SetParent(enviroment.transform);
            if (nGen > 40)
            {
                // Past 40 rings, the gap becomes random in 35 to 55 instead of a fixed 50.
                zDelta = Random.Range(35f, 55f);
            }
            zDirect = zDirect + zDelta;
            listZDirect.Add(zDirect);
            // Coloring runs first so GendefaultOrigin can override it on the opening rings. nGen
            // is raised last, so every check here and in the helpers sees the count of earlier
            // rings.
            setColorForWing(child);
            GendefaultOrigin(child);
            nGen++;
        }
    }
    /// <summary>
    /// For the first three rings (nGen 0 to 2), gives each segment the ball's first color with no
    /// combo and hides child 3, the marker SetCombooForWing turns on. This makes the opening rings
    /// match the ball. Gaps left by setColorForWing stay hidden.
    /// </summary>
    void GendefaultOrigin(GameObject current)
    {
        if (nGen > 2)
            return;
        for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
        {
            current.transform.GetChild(0).GetChild(i).GetComponent<WingController>().value = fistBallValue;
            current.transform.GetChild(0).GetChild(i).GetComponent<WingController>().isComboo = false;
            current.transform.GetChild(0).GetChild(i).GetComponent<MeshRenderer>().material = wingMat[fistBallValue];

        }
        current.transform.GetChild(3).gameObject.SetActive(false);
    }
    /// <summary>
    /// Fills listWingMat with maxWingColor distinct random indices into wingMat, discarding
    /// repeats, so wingMat needs at least that many materials or the loop never ends. For three
    /// colors, lastBallValue goes first, so band 0 of a 3-color ring always has the ball's color.
    /// </summary>
    void setDataForListWingMaterial(int maxWingColor)
    {
        listWingMat.Clear();
        if (maxWingColor == 3)
        {
            listWingMat.Add(lastBallValue);
        }
        while (listWingMat.Count != maxWingColor)
        {
            int t = Random.Range(0, wingMat.Length);
            if (!listWingMat.Contains(t))
            {
                listWingMat.Add(t);
            }
        }
    }
    /// <summary>
    /// Chooses 1 to 5 colors, lays them over the segments of child 0 in bands, and hides some
    /// segments as gaps. Visible segments get a band's material and value through SetDataForWing.
    /// In cases 3 to 5, indexOfListWing starts at -1 and rises on the first colored segment, so
    /// bands start at 0.
    /// </summary>
    public void setColorForWing(GameObject current)
    {
        numberOfColor = Random.Range(1, 6);
        switch (numberOfColor)
        {
            case 1:
                setDataForListWingMaterial(1);
                indexOfListWing = 0;
                // Segments from indexNullObject (8 to 11) onward are hidden; for example, 9 keeps
                // segments 0 to 8.
                indexNullObject = Random.Range(8, 12);
                for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
                {
                    if (i < indexNullObject)
                    {
                        SetDataForWing(current, i, indexOfListWing);
                    }
                    else
                    {
                        current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                setDataForListWingMaterial(2);
                indexOfListWing = 0;
                // Three segments from indexNullObject are hidden; the first six visible segments
                // take color 0 and the rest color 1. Example: start 4 hides 4 to 6, so 0 to 3, 7
                // and 8 get color 0.
                indexNullObject = Random.Range(0, 12);
                upIndexOfListWing = 0;
                for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
                {
                    if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2)
                    {
                        current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        if (upIndexOfListWing == 6)
                        {
                            indexOfListWing = 1;
                        }
                        SetDataForWing(current, i, indexOfListWing);
                        upIndexOfListWing++;
                    }
                }
                break;
            case 3:
                setDataForListWingMaterial(3);
                indexNullObject = Random.Range(0, 9);
                // 0: no gap, new color every five segments. 1: three hidden in a row, new color
                // every four visible. 2: six hidden, new color every three visible.
                sizeNull = Random.Range(0, 3);
                indexOfListWing = -1;
                upIndexOfListWing = 0;
                for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
                {
                    if (sizeNull == 0)
                    {
                        if (i % 5 == 0)
                        {
                            indexOfListWing++;
                        }
                        SetDataForWing(current, i, indexOfListWing);
                    }
                    else if (sizeNull == 1)
                    {
                        if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2)
                        {
                            current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            if (upIndexOfListWing % 4 == 0)
                            {
                                indexOfListWing++;
                            }
                            SetDataForWing(current, i, indexOfListWing);
                            upIndexOfListWing++;
                        }
                    }
                    else
                    {
                        // Starts below 6 hide offsets 0 to 2 and 6 to 8; later starts hide six
                        // segments in a row.
                        if (indexNullObject < 6)
                        {
                            if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2 || i == indexNullObject + 6 || i == indexNullObject + 7 || i == indexNullObject + 8)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }
                        }
                        else
                        {
                            if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2 || i == indexNullObject + 3 || i == indexNullObject + 4 || i == indexNullObject + 5)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }
                        }
                        if (upIndexOfListWing % 3 == 0)
                        {
                            indexOfListWing++;
                        }
                        SetDataForWing(current, i, indexOfListWing);
                        upIndexOfListWing++;
                    }
                }
                break;
            case 4:
                setDataForListWingMaterial(4);
                indexOfListWing = -1;
                upIndexOfListWing = 0;
                indexNullObject = Random.Range(0, 9);
                // Only 1 or 2, so 4-color rings always have a gap. 1 hides three and changes color
                // every three visible; 2 hides seven and changes every two visible.
                sizeNull = Random.Range(1, 3);
                for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
                {
                    if (sizeNull == 1)
                    {
                        if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2)
                        {
                            current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            if (upIndexOfListWing % 3 == 0)
                            {
                                indexOfListWing++;
                            }
                            SetDataForWing(current, i, indexOfListWing);
                            upIndexOfListWing++;
                        }
                    }
                    else
                    {
                        if (indexNullObject < 5)
                        {
                            if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2 || i == indexNullObject + 6 || i == indexNullObject + 7 || i == indexNullObject + 8 || i == indexNullObject + 9)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }

                        }
                        else
                        {
                            if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2 || i == indexNullObject + 3 || i == indexNullObject + 4 || i == indexNullObject + 5 || i == indexNullObject + 6)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }
                        }
                        if (upIndexOfListWing % 2 == 0)
                        {
                            indexOfListWing++;
                        }
                        SetDataForWing(current, i, indexOfListWing);
                        upIndexOfListWing++;
                    }

                }
                break;
            case 5:
                setDataForListWingMaterial(5);
                indexOfListWing = -1;
                upIndexOfListWing = 0;
                indexNullObject = Random.Range(0, 8);
                // 0 hides nothing and changes color every three segments; 1 hides five and changes
                // every two visible. Hidden offsets from indexNullObject by rcasefor5Object: 0
                // hides 0 to 4, 1 hides 0 and 4 to 7, 2 hides 0, 1 and 5 to 7.
                sizeNull = Random.Range(0, 2);

                rcasefor5Object = Random.Range(0, 3);

                for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
                {

                    if (sizeNull == 0)
                    {
                        if (upIndexOfListWing % 3 == 0)
                        {
                            indexOfListWing++;
                        }
                        SetDataForWing(current, i, indexOfListWing);
                        upIndexOfListWing++;
                    }
                    else
                    {
                        if (rcasefor5Object == 0)
                        {
                            if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 2 || i == indexNullObject + 3 || i == indexNullObject + 4)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }
                        }
                        else if (rcasefor5Object == 1)
                        {
                            if (i == indexNullObject || i == indexNullObject + 4 || i == indexNullObject + 5 || i == indexNullObject + 6 || i == indexNullObject + 7)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }
                        }
                        else
                        {
                            if (i == indexNullObject || i == indexNullObject + 1 || i == indexNullObject + 5 || i == indexNullObject + 6 || i == indexNullObject + 7)
                            {
                                current.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                continue;
                            }
                        }
                        if (upIndexOfListWing % 2 == 0)
                        {
                            indexOfListWing++;
                        }
                        SetDataForWing(current, i, indexOfListWing);
                        upIndexOfListWing++;
                    }
                }
                break;

        }
        // Order matters: the combo check reads lastBallValue before a color changer can replace
        // it, and the changer then hides the segment ring and the combo marker.
        SetCombooForWing(current);
        GenaRateChangeBallIndex(current);
    }
    void SetDataForWing(GameObject current, int i, int indexOfListWing)
    {

        current.transform.GetChild(0).GetChild(i).GetComponent<MeshRenderer>().material = wingMat[listWingMat[indexOfListWing]];
        current.transform.GetChild(0).GetChild(i).GetComponent<WingController>().value = listWingMat[indexOfListWing];
    }
    /// <summary>
    /// Draws 0 to 9 per segment and stops at the first draw below 5. If that segment is visible and
    /// has the expected ball color, it and the next segment become a combo pair: combo material,
    /// isComboo set, the next segment shown with the same value, and child 3 shown. So a ring holds
    /// at most one combo pair.
    /// </summary>
    void SetCombooForWing(GameObject current)
    {
        int last = lastBallValue;
        for (int i = 0; i < current.transform.GetChild(0).childCount; i++)
        {
            int rate = Random.Range(0, 10);
            int value = current.transform.GetChild(0).GetChild(i).GetComponent<WingController>().value;
            bool isActive = current.transform.GetChild(0).GetChild(i).gameObject.activeSelf;
            if (rate < 5)
            {

                if (last == value && isActive)
                {
                    current.transform.GetChild(0).GetChild(i).GetComponent<MeshRenderer>().sharedMaterial = combooWingMat[last];
                    current.transform.GetChild(0).GetChild(i).GetComponent<WingController>().isComboo = true;
                    // The ring is closed: the segment after the last is the first.
                    int j = (i + 1) % current.transform.GetChild(0).childCount;
                    current.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                    current.transform.GetChild(0).GetChild(j).GetComponent<MeshRenderer>().sharedMaterial = combooWingMat[last];
                    current.transform.GetChild(0).GetChild(j).GetComponent<WingController>().isComboo = true;
                    current.transform.GetChild(0).GetChild(j).GetComponent<WingController>().value = value;
                    current.transform.GetChild(3).gameObject.SetActive(true);
                }
                return;
            }

        }

    }
    /// <summary>
    /// Proceeds with chance 2 in 5, only once nGen is 15 or more and while changeBallTime is even.
    /// It picks a color other than lastBallValue and stores it at once, so rings built afterwards
    /// follow the new color. The segment ring is hidden, child 4 becomes the changer with that
    /// color as its value, and rotation is switched off.
    /// </summary>
    void GenaRateChangeBallIndex(GameObject current)
    {
        int r = Random.Range(0, 5);
        if (r > 1 || nGen < 15 || changeBallTime % 2 != 0)
            return;
        int index = lastBallValue;
        do
        {
            index = Random.Range(0, 5);
        } while (index == lastBallValue);
        lastBallValue = index;

        current.SetActive(true);
        current.transform.GetChild(0).gameObject.SetActive(false);
        current.transform.GetChild(4).gameObject.SetActive(true);

        current.transform.GetChild(4).GetComponent<WingController>().value = index;

        current.transform.GetChild(4).GetComponent<MeshRenderer>().sharedMaterial = changeBallColor[index];
        current.transform.GetChild(3).gameObject.SetActive(false);
        current.GetComponent<WingParentCreate>().isRotate = false;
        changeBallTime++;

    }


    /// <summary>
    /// Sends environment children whose z is more than 5 behind the ball back to the pool; with the
    /// ball at 130, a ring at 120 goes and a ring at 126 stays.
    /// </summary>
    public void ChangeToPool()
    {
        for (int i = 0; i < enviroment.transform.childCount; i++)
        {
            GameObject ChildMap = enviroment.transform.GetChild(i).gameObject;
            Vector3 ChildPos = ChildMap.transform.localPosition;
            if (ball.transform.localPosition.z - ChildPos.z > 5f)
            {
                wingScr.ChangeToPool(ChildMap);
                continue;
            }
        }
    }

    /// <summary>
    /// Adds at most one ring per frame, dropping the queue head when the ball passes it. The queue
    /// never empties, because each new ring queues one z.
    /// </summary>
    void GenNext()
    {
        if (ball.transform.localPosition.z > listZDirect[0])
        {
            listZDirect.RemoveAt(0);
            CreateMap(1);
        }
        ChangeToPool();
    }
    // Update is called once per frame
    void Update()
    {
        GenNext();
    }
}
