/*
 * Sets the skybox material's _Blend value to zero once at startup, if the material has that
 * property.
 */
using UnityEngine;

namespace DestroyIt
{
    public class ResetSkybox : MonoBehaviour
    {
        private void Start()
        {
            if (RenderSettings.skybox.HasProperty("_Blend")) 
                RenderSettings.skybox.SetFloat("_Blend", 0);

            // Removes only this component; its GameObject stays in the scene.
            Destroy(this);
        }
    }
}
