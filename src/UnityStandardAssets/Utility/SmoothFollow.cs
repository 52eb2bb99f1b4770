using UnityEngine;

namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Keeps the camera `distance` behind and `height` above the target. Yaw and height are eased
	/// each frame, while the x-z position follows the target with no delay.
	/// </summary>
	public class SmoothFollow : MonoBehaviour
	{
		// The target we are following
		[SerializeField]
		private Transform target;
		// The distance in the x-z plane to the target
		[SerializeField]
		private float distance = 10.0f;
		// the height we want the camera to be above the target
		[SerializeField]
		private float height = 5.0f;
		/// <summary>
		/// Lerp fraction is damping times deltaTime. At 2 and 0.016 s the camera closes about 3% of
		/// the gap per frame, and 0 freezes that axis.
		/// </summary>
		[SerializeField]
		private float rotationDamping;
		[SerializeField]
		private float heightDamping;

		// Use this for initialization
		void Start() { }
	
		// Update is called once per frame
		void LateUpdate()
		{
			// Early out if we don't have a target
			if (!target)
				return;

			// Calculate the current rotation angles
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
				
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			// The offset uses the damped yaw, not the target's yaw, so the camera swings behind
			// gradually. With distance 10 and yaw 90 it sits 10 units on the target's -x side.
			transform.position -= currentRotation * Vector3.forward * distance;

			// Set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			
			// Always look at the target
			transform.LookAt (target);
		}
	}
}
