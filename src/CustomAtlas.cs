/*
 * When this component is destroyed, it frees what SetTex2D registered: first the texture, then the
 * atlas if it still has a sprite material (after clearing that material's texture), and finally it
 * unloads unused assets.
 */
using UnityEngine;

public class CustomAtlas : MonoBehaviour
{
    private UIAtlas uiAtlas;
    private Texture2D tex2D;

    public void SetTex2D(UIAtlas atlas, Texture2D tex)
    {
        uiAtlas = atlas;
        tex2D = tex;
    }

    private void OnDestroy()
    {
        Destroy(tex2D);
        tex2D = null;

        if (uiAtlas != null && uiAtlas.spriteMaterial)
        {
            uiAtlas.spriteMaterial.mainTexture = null;
            Destroy(uiAtlas);
            uiAtlas = null;
        }

        Resources.UnloadUnusedAssets();
    }
}
