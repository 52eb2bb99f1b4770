/*
 * On the OnDead message, adds one to the GameManager kill counter picked by mission (0–3 for
 * curEnMis0–3, 4 for curEnSec; other values count nothing), then moves the object down onto the
 * ground.
 */
using UnityEngine;

public class Mis_Counter : MonoBehaviour
{
    public int mission;
    void OnDead()
    {
        switch (mission)
        {
            case 0: GameManager.instance.curEnMis0++;
                break;
            case 1: GameManager.instance.curEnMis1++;
                break;
            case 2: GameManager.instance.curEnMis2++;
                break;
            case 3: GameManager.instance.curEnMis3++;
                break;
            case 4: GameManager.instance.curEnSec++;
                break;
        }

        RaycastHit hit;
        // The ray starts one unit above the pivot so that ground level with the pivot is still
        // hit; mask 1 limits it to the Default layer, within 100 units downward.
        if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 100f, 1, QueryTriggerInteraction.Ignore))
        {
            transform.position = hit.point;
        }
    }
}
