/*
 * Shows damage and dirt overlays by enabling two extra mesh renderers and setting the texture on
 * their shared materials. damageSkin and isDirty mirror the current state; CarHealthController
 * reads damageSkin so it does not reapply the same skin. Start logs missing references and turns
 * both overlays off.
 */
using UnityEngine;

public class CarSkinController : MonoBehaviour {

	public Skin skin;
	public MeshRenderer crashSkinRender;
	public MeshRenderer dirtySkinRender;
	
	public Texture[] crashSkinTextures;
	public Texture[] dirtySkinTextures;
	
	
	public bool isDirty = false;
	
	public DamageSkinType damageSkin = DamageSkinType.None;
	
	// Use this for initialization
	void Start () {
		
		if(crashSkinRender == null || dirtySkinRender == null) {
			 
			 Debug.LogError("Skin renderers are NULL");
		}
		
		if(crashSkinTextures == null || dirtySkinTextures == null) {
			
			Debug.LogError("Skin texture are NULL");
		}
		
		ResetSkin();
	}
	
	public void ResetSkin(){
		crashSkinRender.enabled = false;
		damageSkin = DamageSkinType.None;
		
		dirtySkinRender.enabled = false;
		isDirty = false;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void setDamageSkin(DamageSkinType damageSkinType){
		
		if(damageSkinType == DamageSkinType.None) {
			crashSkinRender.enabled = false;
			damageSkin = damageSkinType;
		}
		else {
			if(crashSkinRender.enabled == false) {
				crashSkinRender.enabled = !crashSkinRender.enabled;
			}
			
			// The enum value is used as an index into crashSkinTextures, so the array order must
			// follow DamageSkinType. Since sharedMaterial is changed, every renderer using that
			// material shows the new texture.
			crashSkinRender.sharedMaterial.mainTexture = crashSkinTextures[(int)damageSkinType];
			damageSkin = damageSkinType;
		}
		
		
		
		
	}
	
	public void setDirtySkin(bool dirty){
		
		if(dirty) {
			if(dirtySkinRender.enabled == false) {
				dirtySkinRender.enabled = true;
			}
			
			// Only the first dirt texture is ever used.
			dirtySkinRender.sharedMaterial.mainTexture = dirtySkinTextures[0];
			isDirty = true;
		}
		else if(!dirty) {
			dirtySkinRender.enabled = false;
			isDirty = false;
		}
		
		
	}
}
