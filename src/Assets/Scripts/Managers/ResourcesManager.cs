using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets from Resources by fixed path patterns. Client animators and client prefabs are also
/// kept in dictionaries keyed by their Resources path.
/// </summary>
public class ResourcesManager:LocalSingletonBehaviour<ResourcesManager>
	{

	private Dictionary<string,RuntimeAnimatorController> c_ClientAnimators = new Dictionary<string,RuntimeAnimatorController>();
	private Dictionary<string,GameObject> c_ClientObjects = new Dictionary<string,GameObject>();

		public void DoInit()
		{
			// Frees assets loaded through Resources that nothing references any more, so call it
			// after the previous scene's objects are gone.
			Resources.UnloadUnusedAssets();
		}

		
		public Sprite GetSpecialDishSprite()
		{
			// The world number comes from the active scene and is not zero-padded. In world 2 this
			// loads "Sprites/Ingredients/World2/special_dish".
			return Resources.Load<Sprite>(string.Format("{0}/{1}/World{2}/{3}","Sprites","Ingredients", GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(),"special_dish" ));			
		}


		public Sprite GetIngridientSprite(Ingredient ing)
		{
			// The folder takes a "New" suffix. In world 3 a SpriteId of "tomato" loads
			// "Sprites/Ingredients/World3New/tomato". A missing sprite is logged and null is still
			// returned.
			Sprite sprite =  Resources.Load<Sprite>(string.Format("Sprites/Ingredients/World{0}New/{1}",GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(),ing.SpriteId )); 
			if(sprite == null)
			{
				Debug.LogErrorFormat("ResourceManager:GetIngridientSprite ({0}) Не загружен спрайт!",ing.SpriteId);
			}

			return sprite;
			
		}
		public Sprite GetCommonSprite(string title)
		{
			return Resources.Load<Sprite>(string.Format("Common/Game/{0}",title));			
		}

		public Sprite GetEnvironmentSprite(int world,string name,int upgrade)
		{
			// The world is padded to two digits and the upgrade is the folder. World 3, upgrade 2,
			// name "Door" gives "World03/Environment/2/Door".
			return Resources.Load<Sprite>(string.Format("World{0:00}/Environment/{1}/{2}",world,upgrade,name) );	
		}

		public Sprite GetEnvironmentSprite(string world,string name,int upgrade)
		{
			// The world string is used as the top folder exactly as given, with no "World" prefix
			// or padding.
			return Resources.Load<Sprite>(string.Format("{0}/Environment/{1}/{2}",world,upgrade,name) );	
		}


		//этот метод загружает анимацию клиента из кэша, и если ничего не возвращает - то через resourse
		/// Задумывался как замена GetLoadAnimator
		/// Разница в том, что если анимация не найдена на нужном мире - то вернется анимация первого мира

		//* ========== CLIENT CACHE ========== *//

		public RuntimeAnimatorController GetClientAnimator (int type, int world){
			// загружаем
			RuntimeAnimatorController animator =  GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}",type, world));
			
			//если анимации этого мира нет - то ищем анимацию первого
			if(animator == null ){
				// If the world has no entry, the cached world-1 animator stands in. Type 3 in
				// world 2 tries "Animations/Clients/03/02/Client03" and then
				// "Animations/Clients/03/01/Client03".
				animator = GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}",type,1 ));				
			}
			
			
			if(animator != null)
				return animator;
			
			
			//если неудача и анимаций нет - то грузим из ресурсов
			animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}",type, world));
			
			// A Resources fallback is cached under the world-1 key, not the requested one. Later
			// calls for that world miss their own key and are answered by the world-1 lookup.
			if(animator == null)//если не нашлось для этого мира, то пробуем грузить анимации первого в качестве замены
			{
				//и по кэшируем
				animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}",type,1));		
				AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}",type,1), animator , true);
			}
			else
				AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}",type,world), animator , true);

			// If neither world loads, null is cached. A cached null reads as a miss, so Resources
			// is tried again on every call.
			return animator;
		}

		//* ========== CLIENT CACHE ========== *//

		public GameObject GetClientObject (int type, int world){
			// загружаем
			GameObject clientObject =  GetClientObjectFromCache(string.Format("Animations/Clients/{0:00}/Client{0:00}",type));
			
			//если анимации этого мира нет - то ищем анимацию первого
			if(clientObject != null ){
				// The key holds only the type, so the world argument does not change which prefab
				// is cached. Type 4 uses "Animations/Clients/04/Client04".
				clientObject = GetClientObjectFromCache(string.Format("Animations/Clients/{0:00}/Client{0:00}",type,1));				
			}
			
			
			if(clientObject != null)
				return clientObject;
			
			
			//если неудача и анимаций нет - то грузим из ресурсов
			clientObject = Resources.Load<GameObject>(string.Format("Animations/Clients/{0:00}//Client{0:00}",type));
			
			if(clientObject == null)//если не нашлось для этого мира, то пробуем грузить анимации первого в качестве замены
			{
				//и по кэшируем
				clientObject = Resources.Load<GameObject>(string.Format("Animations/Clients/{0:00}/Client{0:00}",type));		
				// Both branches cache under the same type-only key.
				AddClientObjectsToCache(string.Format("Animations/Clients/{0:00}/Client{0:00}",type), clientObject , true);
			}
			else
				AddClientObjectsToCache(string.Format("Animations/Clients/{0:00}/Client{0:00}",type), clientObject , true);

			return clientObject;
		}

		//*========== ОБЩИЙ КЭШ ========*//

		/// получить аниматор клиента из кэша
		private RuntimeAnimatorController GetClientAnimatorFromCache(string key){
			// Returns null both for an absent key and for a stored null, so callers cannot tell
			// them apart.
			if(c_ClientAnimators.ContainsKey(key)){
				return c_ClientAnimators[key];
			}
			else{
				return null;
			}
		}
			/// добавить аниматор клиента в кэш (или перезаписать)
		private void AddClientAnimatorToCache(string key, RuntimeAnimatorController animator, bool overwrite = true){
			// With overwrite false, an existing entry is kept and the new value is dropped.
			if(c_ClientAnimators.ContainsKey(key)){
					if(overwrite){
						c_ClientAnimators[key] = animator;
					}
			}
			else{
				c_ClientAnimators.Add(key, animator );
			}
		}

		private GameObject GetClientObjectFromCache(string key){
			if(c_ClientObjects.ContainsKey(key)){
				return c_ClientObjects[key];
			}
			else{
				return null;
			}
		}
			/// добавить объект клиента в кэш (или перезаписать)
		private void AddClientObjectsToCache(string key, GameObject prefab, bool overwrite = true){
			if(c_ClientObjects.ContainsKey(key)){
					if(overwrite){
						c_ClientObjects[key] = prefab;
					}
			}
			else{
				c_ClientObjects.Add(key, prefab );
			}
		}

		/// метод для предварительного кэширования аниматоров коонтроллеров клиента (или отдельного показанного клиента)
		 public void LoadAllAnimatorsToCache(){

				// Preloads client types 1 to 6 inclusive for the world of the active scene.
				for(int i = 1; i<7; i++){
			
					int world = GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld();
					GetClientAnimator(i, world);
					GetClientObject(i, world);
				}
		
		}



		public GameObject GetObject(int world,string name,int upgrade)
		{
			// The name is both the folder and the prefab prefix. World 1, "Oven", upgrade 2 gives
			// "World01/Objects/Oven/Prefabs/Oven_2".
			return Resources.Load<GameObject>(string.Format("World{0:00}/Objects/{1}/Prefabs/{1}_{2}",world,name,upgrade) );
		}

		public GameObject GetTutorialImplement(string name)
		{
			// The name is appended with no separator, so "Intro" loads
			// "TutorialImplementations/TutorialImplementIntro".
			return Resources.Load<GameObject>(string.Format("TutorialImplementations/TutorialImplement{0}",name));
		}

		public GameObject GetObject(int world,string folderObject,string fullNamePrefab)
		{
			return Resources.Load<GameObject>(string.Format("World{0:00}/Objects/{1}/Prefabs/{2}",world,folderObject,fullNamePrefab) );
		}

		public GameObject GetObject(string world,string folderObject,string fullNamePrefab)
		{
			return Resources.Load<GameObject>(string.Format("{0}/Objects/{1}/Prefabs/{2}",world,folderObject,fullNamePrefab) );
		}

		public Sprite GetObjectSprite(int world,string name,string fullNamePrefab)
		{
			return Resources.Load<Sprite>(string.Format("World{0:00}/Objects/{1}/Sprites/{2}",world,name,fullNamePrefab) );
		}


		public GameObject GetUIPrefab(string title)
		{
			return Resources.Load<GameObject>(string.Format("Common/UI/Prefabs/{0}",title));			
		}

		public Sprite GetUISprite(string title)
		{
			return Resources.Load<Sprite>(string.Format("Common/UI/Sprites/{0}",title));			
		}

		public Sprite GetSpriteArtifact(int upgrade, string key)
		{
			// The upgrade number is the folder and the key is the sprite name inside it.
			return Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Artifacts/{0}/{1}",upgrade, key));			
		}

		public AudioClip GetMusic(string title)
		{
			return Resources.Load<AudioClip>(string.Format("Audio/Music/{0}",title) );			
		}		

		public AudioClip GetSfx(string title)
		{
			return Resources.Load<AudioClip>(string.Format("Audio/Sfx/{0}",title) );			
		}	

		public Sprite GetAchievmentIcon (string title, string value)
		{
			// Title and value are joined by a single space, so "Chef" and "10" load
			// "Achievments/Chef 10".
			return Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Achievments/{0} {1}",title,value));			
		}

	}
