// Stand-in for the Unity engine's renderers and assets: Sprite, Material, SpriteRenderer,
// SkinnedMeshRenderer, TextMesh, ParticleSystem. They hold the state that the scripts set; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(string name) { return new Sprite { name = name }; }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material sharedMat;
		[NonSerialized] Material instance;
		public Material sharedMaterial { get { return sharedMat; } set { sharedMat = value; instance = null; } }
		/// <summary>The renderer's own copy of its material, made on first use and named "<name> (Instance)".</summary>
		public Material material
		{
			get
			{
				if (instance == null && sharedMat != null)
				{
					instance = new Material(sharedMat);
					instance.name = sharedMat.name + " (Instance)";
				}
				return instance;
			}
			set { sharedMat = value; instance = null; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 5f;
	}
}
