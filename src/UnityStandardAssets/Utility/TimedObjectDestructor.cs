/*
 * Destroys its own game object m_TimeOut seconds after Awake. It can detach children first so they
 * outlive it.
 */
using UnityEngine;


namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {

        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        private void Awake()
        {
            // Invoke finds the method by name, so renaming DestroyNow stops the timer from firing.
            Invoke("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
