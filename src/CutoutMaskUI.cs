using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// An Image whose stencil test is inverted, so it draws only where a mask is absent.
/// </summary>
public class CutoutMaskUI : Image
{
    private Material cutoutMaterial;

    public override Material materialForRendering
    {
        get
        {
            // Copies the material so the stencil change does not touch the shared base material; the
            // previous copy is destroyed, since each rebuild reads this again.
            if (cutoutMaterial != null) Destroy(cutoutMaterial);
            Material material = cutoutMaterial = new Material(base.materialForRendering);
            material.SetInt("_StencilComp", (int) UnityEngine.Rendering.CompareFunction.NotEqual);
            return material;
        }
    }
}
