/*
 * Fills the static type table in ES2TypeManager, mapping each listed runtime or Unity type to a
 * serializer object, and then raises the ES2.initialised flag. A scene object carrying this
 * component runs Init in Awake, which ExecuteInEditMode extends to the editor as well. It then
 * removes its own GameObject in Start, so the component does its work once per load. Other code
 * can also call the static Init directly, without the component.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Audio;

[ExecuteInEditMode]
public class ES2Init : MonoBehaviour
{
 	public void Awake()
    {
        // Awake of objects in a loaded scene runs before any of their Start methods, so the table
        // is in place before the Start methods of objects loaded with this one.
        ES2Init.Init();
    }

    public void Start()
    {
        // Application.isEditor is also true in play mode inside the editor, so that case takes
        // DestroyImmediate too; plain Destroy is used only in builds.
        if (Application.isEditor)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

	public static void Init()
	{
		// Each call replaces the dictionary with a new one, so entries added by other code before
		// Init are lost, and calling Init again rebuilds the same set.
		ES2TypeManager.types = new Dictionary<Type, ES2Type>();
		//Built-in type support
		ES2TypeManager.types[typeof(UnityEngine.Texture2D)] = new ES2_Texture2D();
		// Entries are written through the indexer rather than Add, so a type listed twice keeps
		// its last serializer instead of throwing.
		ES2TypeManager.types[typeof(UnityEngine.BoneWeight)] = new ES2_BoneWeight();
		ES2TypeManager.types[typeof(UnityEngine.Bounds)] = new ES2_Bounds();
		ES2TypeManager.types[typeof(UnityEngine.Color)] = new ES2_Color();
		ES2TypeManager.types[typeof(UnityEngine.Color32)] = new ES2_Color32();
		ES2TypeManager.types[typeof(System.DateTime)] = new ES2_DateTime();
		ES2TypeManager.types[typeof(ES2AutoSaveManager)] = new ES2_ES2AutoSaveManager();
		// The key is System.Enum itself; no concrete enum type gets its own entry here.
		ES2TypeManager.types[typeof(System.Enum)] = new ES2_Enum();
		ES2TypeManager.types[typeof(UnityEngine.Gradient)] = new ES2_Gradient();
		ES2TypeManager.types[typeof(UnityEngine.GradientAlphaKey)] = new ES2_GradientAlphaKey();
		ES2TypeManager.types[typeof(UnityEngine.GradientColorKey)] = new ES2_GradientColorKey();
		ES2TypeManager.types[typeof(UnityEngine.Material)] = new ES2_Material();
		ES2TypeManager.types[typeof(UnityEngine.Matrix4x4)] = new ES2_Matrix4x4();
		ES2TypeManager.types[typeof(UnityEngine.Mesh)] = new ES2_Mesh();
		ES2TypeManager.types[typeof(UnityEngine.Quaternion)] = new ES2_Quaternion();
		ES2TypeManager.types[typeof(UnityEngine.Rect)] = new ES2_Rect();
		ES2TypeManager.types[typeof(UnityEngine.Sprite)] = new ES2_Sprite();
		// Dictionary keys match the exact Type, so Texture here and Texture2D above are separate
		// entries that each need registering.
		ES2TypeManager.types[typeof(UnityEngine.Texture)] = new ES2_Texture();
		ES2TypeManager.types[typeof(UnityEngine.Vector2)] = new ES2_Vector2();
		ES2TypeManager.types[typeof(UnityEngine.Vector3)] = new ES2_Vector3();
		ES2TypeManager.types[typeof(UnityEngine.Vector4)] = new ES2_Vector4();
		ES2TypeManager.types[typeof(UnityEngine.BoxCollider)] = new ES2_BoxCollider();
		ES2TypeManager.types[typeof(UnityEngine.CapsuleCollider)] = new ES2_CapsuleCollider();
		ES2TypeManager.types[typeof(UnityEngine.MeshCollider)] = new ES2_MeshCollider();
		ES2TypeManager.types[typeof(UnityEngine.PolygonCollider2D)] = new ES2_PolygonCollider2D();
		ES2TypeManager.types[typeof(UnityEngine.SkinnedMeshRenderer)] = new ES2_SkinnedMeshRenderer();
		ES2TypeManager.types[typeof(UnityEngine.SphereCollider)] = new ES2_SphereCollider();
		ES2TypeManager.types[typeof(UnityEngine.Transform)] = new ES2_Transform();
		ES2TypeManager.types[typeof(System.Boolean)] = new ES2_bool();
		ES2TypeManager.types[typeof(System.Byte)] = new ES2_byte();
		ES2TypeManager.types[typeof(System.Char)] = new ES2_char();
		ES2TypeManager.types[typeof(System.Decimal)] = new ES2_decimal();
		ES2TypeManager.types[typeof(System.Double)] = new ES2_double();
		ES2TypeManager.types[typeof(System.Single)] = new ES2_float();
		ES2TypeManager.types[typeof(System.Int32)] = new ES2_int();
		ES2TypeManager.types[typeof(System.Int64)] = new ES2_long();
		ES2TypeManager.types[typeof(System.Object)] = new ES2_object();
		ES2TypeManager.types[typeof(System.SByte)] = new ES2_sbyte();
		ES2TypeManager.types[typeof(System.Int16)] = new ES2_short();
		ES2TypeManager.types[typeof(System.String)] = new ES2_string();
		ES2TypeManager.types[typeof(System.UInt32)] = new ES2_uint();
		ES2TypeManager.types[typeof(System.UInt64)] = new ES2_ulong();
		ES2TypeManager.types[typeof(System.UInt16)] = new ES2_ushort();

		//Custom user type support
		ES2TypeManager.types[typeof(UnityEngine.CanvasRenderer)] = new ES2UserType_UnityEngineCanvasRenderer();
		ES2TypeManager.types[typeof(UnityEngine.LineRenderer)] = new ES2UserType_UnityEngineLineRenderer();
		ES2TypeManager.types[typeof(UnityEngine.RectTransform)] = new ES2UserType_UnityEngineRectTransform();
		ES2TypeManager.types[typeof(UnityEngine.UI.Text)] = new ES2UserType_UnityEngineUIText();

		//Component type support
		ES2TypeManager.types[typeof(UnityEngine.AudioClip)] = new ES2_AudioClip();
		ES2TypeManager.types[typeof(UnityEngine.GameObject)] = new ES2_GameObject();

        // The flag is set only after every entry is in place, so code that checks it sees a
        // complete table.
        ES2.initialised = true;
	}
}
