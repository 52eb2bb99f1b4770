/*
 * While a collider whose root object is tagged Car is inside this trigger, sets ShopManager's
 * onGas for a gas zone and onRepair otherwise; leaving clears the same flag.
 */
using UnityEngine;

public class Deliver : MonoBehaviour
{
    public bool gas;
    void OnTriggerEnter(Collider other)
    {
        // Testing the root lets any child collider of the car count as the car.
        if (other.transform.root.CompareTag("Car"))
        {
            if (gas)
            {
                ShopManager.instanse.onGas = true;
            }
            else
            {
                ShopManager.instanse.onRepair = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.CompareTag("Car"))
        {
            if (gas)
            {
                ShopManager.instanse.onGas = false;
            }
            else
            {
                ShopManager.instanse.onRepair = false;
            }
        }
    }
}
