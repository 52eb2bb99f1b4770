/*
 * A one-shot trigger for a Player-tagged collider: it activates every object in obj, deactivates
 * every object in dis, sends an analytics event chosen by ID, then disables its own GameObject so
 * it cannot fire again.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class EnableObject : MonoBehaviour
{
    public GameObject[] obj;
    public GameObject[] dis;

    public int ID;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (obj.Length > 0)
            {
                foreach (var ob in obj)
                {
                    ob.SetActive(true);
                }
            }

            if (dis.Length > 0)
            {
                foreach (var di in dis)
                {
                    di.SetActive(false);
                }
            }

            // IDs 2 to 9 each map to one event; any other ID, such as 0 or 1, sends no event, but
            // the objects are still toggled.
            switch (ID)
            {
                case 2:
                    Analytics.CustomEvent(AnalyticsEvent.SECTOR_2_REACHED);
                    break;
                case 3:
                    Analytics.CustomEvent(AnalyticsEvent.SECTOR_3_REACHED);
                    break;
                case 4:
                    Analytics.CustomEvent(AnalyticsEvent.MISSION_3_SEC_1);
                    break;
                case 5:
                    Analytics.CustomEvent(AnalyticsEvent.MISSION_3_SEC_2);
                    break;
                case 6:
                    Analytics.CustomEvent(AnalyticsEvent.MISSION_3_SEC_3);
                    break;
                case 7:
                    Analytics.CustomEvent(AnalyticsEvent.MISSION_3_SEC_4);
                    break;
                case 8:
                    Analytics.CustomEvent(AnalyticsEvent.SECRET_1);
                    break;
                case 9:
                    Analytics.CustomEvent(AnalyticsEvent.SECRET_2);
                    break;
            }

            // This runs last, after the toggles and the event, so the whole effect happens within
            // this single call.
            gameObject.SetActive(false); //disable trigger
        }
    }
}
