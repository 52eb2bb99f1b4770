using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Every entry is scheduled once, in Awake. Entries added after that never fire.
	/// </summary>
	public class TimedObjectActivator : MonoBehaviour
	{
		public enum Action
		{
			Activate,
			Deactivate,
			Destroy,
			ReloadLevel,
			Call,
		}

		[System.Serializable]
		public class Entry
		{
			public GameObject target;         // the game object to target
			public Action action;             // the action to perform
			public float delay;               // the delay after which to perform the action
		}

		[System.Serializable]
		public class Entries
		{
			public Entry[] entries;         // the entries that define the actions to perform
		}

		public Entries entries = new Entries(); // the entries for this object

		// Use this for initialization
		void Awake ()
		{
			// for each entry, activate/deactivate/destroy objects after a delay, or reload level
		    foreach (var entry in entries.entries)
			{
			    switch (entry.action)
			    {
			        case Action.Activate:
			            // Coroutines stop if this object is disabled or destroyed before the delay
			            // ends, so that action is then skipped.
			            StartCoroutine(Activate(entry));
			            break;
			        case Action.Deactivate:
			            StartCoroutine(Deactivate(entry));
			            break;
			        case Action.Destroy:
			            // Destroy takes the delay itself, so no coroutine is needed here.
			            Destroy(entry.target, entry.delay);
			            break;
			        case Action.ReloadLevel:
			            StartCoroutine(ReloadLevel(entry));
			            break;
			    }
			}
		}

		private IEnumerator Activate(Entry entry)
		{
			// This is scaled game time. While Time.timeScale is 0 the wait never finishes.
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(true);
		}

		private IEnumerator Deactivate(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(false);
		}

		private IEnumerator ReloadLevel(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			// Loads the first loaded scene, not necessarily the one holding this object. A
			// single-mode load unloads every other scene.
			SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
		}
	}
}
