/*
 * Polls the particle system, child systems included, every half second and, once nothing is alive,
 * deactivates or destroys the object; re-enabling restarts the polling.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	
	public bool OnlyDeactivate;

	void OnEnable(){
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive (){
		while(true){
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true)){
				if(OnlyDeactivate){
					this.gameObject.SetActive(false);
				}
				else{
					Destroy(this.gameObject);
				}
				break;
			}
		}
	}
	
}
