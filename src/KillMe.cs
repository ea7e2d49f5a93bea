/*
 * Destroys its own game object waitTime seconds after Start; waitTime is read once there, so later
 * changes have no effect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class KillMe : MonoBehaviour {

	public float waitTime;

	public virtual void Start () {
		StartCoroutine(TimeToDie());
	}
	
	public virtual void Update () {
		
	}

	public virtual IEnumerator TimeToDie() {
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}

}// End Class
