/*
 * Whenever enabled, even in the editor, the attached Camera renders using XRayShader, matched by
 * XRay tags.
 */
using UnityEngine;

    [ExecuteInEditMode]
    public class XRayReplacement : MonoBehaviour
    {
        public Shader XRayShader;
        void OnEnable()
        {
            GetComponent<Camera>().SetReplacementShader(XRayShader, "XRay");
        }

    }
