/*
 * Renders the camera's view into a cubemap every few frames and gives it to the listed materials
 * as their "_Cube" texture. It also turns three groups of post-process components on or off
 * whenever the graphics quality level changes: level 5 and up enables all groups, levels 2 to 4
 * the mid and low groups, level 1 only the low group, and level 0 none.
 */
using UnityEngine; 

public class camara : MonoBehaviour { 
public int frecuencia=2;
/// <summary>
/// Starts at -1, which no quality level equals, so the effect groups are set on the first
/// LateUpdate.
/// </summary>
private int oldquality=-1;

public bool reflexion; 
public Material[] materialesConReflexion;
private RenderTexture rt; 
private Camera cam; 
private int delay;

public MonoBehaviour[] efectosHI;
public MonoBehaviour[] efectosMID;
public MonoBehaviour[] efectosLOW;
private bool fxhi,fxmid,fxlow;
/// <summary>
/// False when a group's array is empty, so that group's loops are skipped.
/// </summary>
private bool hasfxhi,hasfxmid,hasfxlow;

	void Start () {
		cam = GetComponent<Camera>();
		
		rt = new RenderTexture (256, 256, 16);
		rt.isCubemap = true; //porque es una textura de entorno
		cam.RenderToCubemap(rt); //este es el render que apuntara al material que lo recibira
		
		//comprobamos los efectos de pos-proceso que tenemos en la cámara
		hasfxhi = efectosHI.Length>0;
		hasfxmid = efectosMID.Length>0;
		hasfxlow = efectosLOW.Length>0;

		// On Android, iPhone and Windows Phone the high group is never touched, so those
		// components keep whatever enabled state they start with.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player){
			hasfxhi = false;
		}
		 
	}
	 
	void LateUpdate () {
		if(reflexion){
			// Counts LateUpdate calls and renders again only when the count reaches frecuencia;
			// with a value of 2, that is every second frame.
			delay++; if(delay==frecuencia){ delay=0;
				int cubemapCaras =49;
				cam.RenderToCubemap(rt,cubemapCaras);
			 
				// Every listed material gets the same RenderTexture.
				for(int o=0; o<materialesConReflexion.Length; o++){
					materialesConReflexion[o].SetTexture("_Cube",rt);
				}
			}
		}
		
		//Seleccionamos los efectos de camara que deseamosen funcion de la calidad grafica
		 if(oldquality!=QualitySettings.GetQualityLevel()){
			 oldquality=QualitySettings.GetQualityLevel();
			//todos los efectos
			if (QualitySettings.GetQualityLevel() >= 5){ 
				if(hasfxhi){ foreach(MonoBehaviour efecto in efectosHI){ efecto.enabled =true; } }
				if(hasfxmid){ foreach(MonoBehaviour efecto in efectosMID){ efecto.enabled =true; } }
				if(hasfxlow){ foreach(MonoBehaviour efecto in efectosLOW){ efecto.enabled = true; } }
				fxhi=fxmid=fxlow=true;
			}
			
			// efectos medios y bajos
			else if (QualitySettings.GetQualityLevel() >= 2){  		
				if(hasfxhi){ foreach(MonoBehaviour efecto in efectosHI){ efecto.enabled =false; } }
				if(hasfxmid){ foreach(MonoBehaviour efecto in efectosMID){ efecto.enabled = true; } }
				if(hasfxlow){ foreach(MonoBehaviour efecto in efectosLOW){ efecto.enabled = true; } }
				fxmid=fxlow=true; fxhi=false;
			}
			
			// solo efectos bajos
			else if (QualitySettings.GetQualityLevel() >= 1){ 
				if(hasfxhi){ foreach(MonoBehaviour efecto in efectosHI){ efecto.enabled =false; } }
				if(hasfxmid){ foreach(MonoBehaviour efecto in efectosMID){ efecto.enabled =false; } }
				if(hasfxlow){ foreach(MonoBehaviour efecto in efectosLOW){ efecto.enabled = true; } }
				fxmid=fxhi=false; fxlow=true;
			}
			
			// sin efectos
			else { 
				if(hasfxhi){ foreach(MonoBehaviour efecto in efectosHI){ efecto.enabled = false; } }
				if(hasfxmid){ foreach(MonoBehaviour efecto in efectosMID){ efecto.enabled = false; } }
				if(hasfxlow){ foreach(MonoBehaviour efecto in efectosLOW){ efecto.enabled = false; } }
				fxmid=fxhi=fxlow=false;
			}
		}
	}

	void OnDestroy () {
		Destroy(rt);
	}
}
