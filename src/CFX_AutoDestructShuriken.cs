/*
 * Polls the attached particle system every half second after each enable, and once no particles
 * remain in it or its children, deactivates or destroys the object as OnlyDeactivate chooses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable() {		
		StartCoroutine("CheckIfAlive");
	}
		
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem>();	
		while(true && ps != null) 
		{
			// We check if there are particles alive after some time.
			yield return new WaitForSeconds(0.5f);
			if( !ps.IsAlive(true) )
			{ 
				// A deactivated object is kept, and enabling it again restarts this check through
				// OnEnable.
				if(OnlyDeactivate)
				{ 
					this.gameObject.SetActive(false);
					break;
				}
				else
				{ 
					GameObject.Destroy(this.gameObject);
					break;
				}
			}
		}	
	}
}
