// Stand-in for the CnControls touch joysticks: only the member the scripts call.
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        /// <summary>Where the stick is held, from -1 to 1 on each axis.</summary>
        public Vector2 axis;

        /// <summary>Releases the stick.</summary>
        public void OnUp()
        {
            axis = Vector2.zero;
        }
    }
}
