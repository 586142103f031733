// Stand-in for Unity's assets and renderers (UnityEngine): textures, materials, shaders, meshes, animations, bundles; they hold what is set and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal byte[] data;

		public Texture2D(int width, int height)
		{
		}

		// Keeps the bytes.
		public bool LoadImage(byte[] data)
		{
			this.data = data;
			return true;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] data;

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader { get; set; }

		public Color color
		{
			get { return colors.TryGetValue("_Color", out Color c) ? c : Color.white; }
			set { colors["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string propertyName)
		{
			return textures.TryGetValue(propertyName, out Texture t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		internal override Object CloneAsset()
		{
			Material copy = (Material)MemberwiseClone();
			copy.textures = new Dictionary<string, Texture>(textures);
			copy.colors = new Dictionary<string, Color>(colors);
			return copy;
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }

		public void Clear()
		{
			vertices = null;
			uv = null;
			triangles = null;
		}

		// Nothing is drawn, so there are no normals, bounds or buffers to work out.
		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
		}

		public void Optimize()
		{
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshField;

		// As in Unity, reading it before one is set gives a new empty mesh.
		public Mesh mesh
		{
			get {
				if (meshField == null)
					meshField = new Mesh();
				return meshField;
			}
			set { meshField = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] materialArray = new Material[0];
		[NonSerialized] bool ownMaterials;

		// Like Unity, the first read makes copies of the shared materials that belong to this renderer alone.
		public Material[] materials
		{
			get {
				if (!ownMaterials) {
					for (int i = 0; i < materialArray.Length; i++)
						if (materialArray[i] != null) {
							Material copy = (Material)materialArray[i].CloneAsset();
							copy.name = materialArray[i].name + " (Instance)";
							materialArray[i] = copy;
						}
					ownMaterials = true;
				}
				return (Material[])materialArray.Clone();
			}
			set {
				materialArray = (Material[])value.Clone();
				ownMaterials = true;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])materialArray.Clone(); }
			set {
				materialArray = (Material[])value.Clone();
				ownMaterials = false;
			}
		}

		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum SkinQuality
	{
		Auto,
		Bone1,
		Bone2,
		Bone4
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality { get; set; }
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		// Stand-in only: how long the clip plays, in seconds.
		public float length { get; set; } = 1f;
	}

	// Plays clips by name; a clip counts as playing for its length (forever unless the wrap mode is Once or Default).
	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float playStart;

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public bool isPlaying
		{
			get {
				if (playing == null)
					return false;
				if (wrapMode != WrapMode.Once && wrapMode != WrapMode.Default)
					return true;
				return Time.time - playStart < playing.length;
			}
		}

		public AnimationClip GetClip(string name)
		{
			return clips.TryGetValue(name, out AnimationClip clip) ? clip : null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		public bool Play(string animation)
		{
			AnimationClip clip = GetClip(animation);
			if (clip == null)
				return false;
			playing = clip;
			playStart = Time.time;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}
	}

	public class AssetBundle : Object
	{
		Object asset;

		internal AssetBundle(Object mainAsset)
		{
			asset = mainAsset;
		}

		public Object mainAsset { get { return asset; } }

		// The asset stays with Resources, where it came from; the bundle lets go of it.
		public void Unload(bool unloadAllLoadedObjects)
		{
			asset = null;
		}
	}
}
