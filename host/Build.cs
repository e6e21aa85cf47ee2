// Helpers that make scene objects the way a scene file describes them: a name, a parent, a tag,
// components and their inspector values.
using System;
using UnityEngine;

namespace Host
{
	static class Build
	{
		/// <summary>
		/// Tag is set before the parent and deactivation comes last, so a hidden object is fully
		/// named, tagged and placed before it is switched off.
		/// </summary>
		public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (tag != null) go.tag = tag;
			if (parent != null) go.transform.parent = parent.transform;
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>
		/// Adds the component, then runs the optional callback on it right away to fill its fields
		/// the way an inspector would. It returns the component so calls can chain; with no
		/// callback the component keeps its defaults.
		/// </summary>
		public static T Add<T>(this GameObject go, Action<T> inspector = null) where T : Component, new()
		{
			T c = go.AddComponent<T>();
			inspector?.Invoke(c);
			return c;
		}

		/// <summary>
		/// Switches the behaviour off and returns it, so it can end an Add chain; the fighter
		/// prefabs use it for their control scripts.
		/// </summary>
		public static T Disabled<T>(this T behaviour) where T : Behaviour
		{
			behaviour.enabled = false;
			return behaviour;
		}

		/// <summary>A tappable widget: sprite, button and collider.</summary>
		public static GameObject Button(string name, GameObject parent, bool active = true)
		{
			GameObject go = Obj(name, parent, null, active);
			// The sprite and all four button states take the object's own name. GameHost.Describe
			// leaves out a sprite whose name equals its object's name, so a plain button prints
			// nothing for its picture.
			go.Add<UISprite>(s => s.spriteName = name);
			go.Add<UIButton>(b => b.normalSprite = b.hoverSprite = b.pressedSprite = b.disabledSprite = name);
			go.Add<BoxCollider>();
			return go;
		}

		public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
		{
			return Obj(name, parent, null, active).Add<UILabel>(l => l.text = text);
		}

		public static UISprite Sprite(string name, GameObject parent, string spriteName, bool active = true)
		{
			return Obj(name, parent, null, active).Add<UISprite>(s => s.spriteName = spriteName);
		}

		public static GameObject MainCamera()
		{
			GameObject cam = Obj("Main Camera", null, "MainCamera");
			cam.Add<Camera>();
			cam.Add<Skybox>();
			return cam;
		}

		/// <summary>
		/// Scene defaults to None for menu buttons that do something other than change scene.
		/// </summary>
		public static BotonMenu MenuButton(string name, GameObject parent, BotonMenu.Botones kind, GameManager.Escenas scene = GameManager.Escenas.None)
		{
			return Button(name, parent).Add<BotonMenu>(b => { b._boton = kind; b._indiceDeEscenaAIr = scene; });
		}

		/// <summary>A prefab placed in a scene keeps the prefab's name.</summary>
		public static GameObject Place(GameObject prefab, Vector3 position, GameObject parent = null)
		{
			// The copy is created with no rotation, given the prefab's name again, and only then
			// attached to the parent when one is given.
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
			go.name = prefab.name;
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		public static AudioClip Clip(string name) { return new AudioClip(name); }
	}
}
