/*
 * Keeps a fixed pool of 15 wing groups, all created in Awake, parked at (-100,-100,-100) and
 * inactive under this object. getWing hands out the first pooled group and moves it to the used
 * list; ChangeToPool resets a group and moves it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateWingPool : MonoBehaviour
{
    [SerializeField] private GameObject WingParent;
    private Vector3 origin = new Vector3(-100, -100, -100);
    private List<GameObject> listPoolWing;
    private List<GameObject> ListUsed;
    private int k;
    private int max = 15;

    private void Awake()
    {
        listPoolWing = new List<GameObject>();
        ListUsed = new List<GameObject>();
        Create();
    }
    private void Create()
    {
        for (int i = 0; i < max; i++)
        {
            GameObject WingMoi = Instantiate(WingParent);
            WingMoi.transform.localPosition = origin;
            WingMoi.SetActive(false);
            WingMoi.transform.SetParent(transform, false);
            listPoolWing.Add(WingMoi);
        }
    }
    public GameObject getWing()
    {
        // Always takes index 0, so it throws once all 15 groups are out; nothing creates more.
        GameObject Wing = listPoolWing[0];
        Wing.SetActive(true);
        ListUsed.Add(Wing);
        listPoolWing.Remove(Wing);
        return Wing;
    }
    public void ChangeToPool(GameObject Wing)
    {
        k++;
        Wing.transform.localPosition = origin;

        // Re-enables every wing under child 0 that the ball's triggers hid, and clears its change
        // and combo flags.
        for (int j = 0; j < Wing.transform.GetChild(0).childCount; j++)
        {
            Wing.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
            Wing.transform.GetChild(0).GetChild(j).GetComponent<WingController>().isChangeBallValue = false;
            Wing.transform.GetChild(0).GetChild(j).GetComponent<WingController>().isComboo = false;
        }
        Wing.transform.GetChild(0).gameObject.SetActive(true);
        Wing.transform.GetChild(3).gameObject.SetActive(false);
        Wing.transform.GetChild(4).gameObject.SetActive(false);
        Wing.transform.SetParent(transform, false);
        // Clearing isPass lets the group score again; nothing checks for duplicates, so returning
        // the same group twice adds it twice.
        Wing.GetComponent<WingParentCreate>().isPass = false;
        listPoolWing.Add(Wing);

        Wing.transform.SetParent(transform);
        ListUsed.Remove(Wing);
        Wing.SetActive(false);

    }
}
