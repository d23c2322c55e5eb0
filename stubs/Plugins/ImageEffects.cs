// Stand-ins for Unity's Standard Assets image effects that the cameras carry (BlurEffect,
// CameraMotionBlur, ColorCorrectionEffect, ContrastStretchEffect, Fisheye, GlowEffect, MotionBlur,
// NoiseEffect, TwirlEffect, Vignetting, VortexEffect). Nothing is rendered: each component holds
// the shaders, textures and settings the game sets, and the render flag where it has one.
using UnityEngine;

/// <summary>
/// With no OnRenderImage the camera image is left as it is; Unity's image effects process it there
/// every frame.
/// </summary>
public class BlurEffect : MonoBehaviour
{
	public Shader blurShader;
	public int iterations;
	public float blurSpread;
}

public class MotionBlur : MonoBehaviour
{
	public Shader shader;
	public float blurAmount;
}

public class CameraMotionBlur : MonoBehaviour
{
	public enum MotionBlurFilter
	{
		LocalBlur,
	}

	public Shader shader;
	public Shader dx11MotionBlurShader;
	public Shader replacementClear;
	public Texture2D noiseTexture;
	public MotionBlurFilter filterType;
	public float movementScale;
	public float rotationScale;
	public float maxVelocity;
	public float minVelocity;
	public float velocityScale;
	public float softZDistance;
	public int velocityDownsample;
	public bool doRenderProcess;

	public void SetDoRenderProcessFlag(bool flag)
	{
		doRenderProcess = flag;
	}
}

public class Fisheye : MonoBehaviour
{
	public Shader fishEyeShader;
	public float strengthX;
	public float strengthY;
}

public class Vignetting : MonoBehaviour
{
	public Shader vignetteShader;
	public Shader separableBlurShader;
	public Shader chromAberrationShader;
	public float intensity;
	public float chromaticAberration;
	public float axialAberration;
	public float blur;
	public float blurSpread;
	public float luminanceDependency;
	public float blurDistance;
}

public class ColorCorrectionEffect : MonoBehaviour
{
	public Shader shader;
}

public class ContrastStretchEffect : MonoBehaviour
{
	public Shader shaderLum;
	public Shader shaderReduce;
	public Shader shaderAdapt;
	public Shader shaderApply;
	public float adaptationSpeed;
	public float limitMinimum;
	public float limitMaximum;
}

public class GlowEffect : MonoBehaviour
{
	public Shader compositeShader;
	public Shader blurShader;
	public Shader downsampleShader;
	public float glowIntensity;
	public int blurIterations;
	public float blurSpread;
}

public class NoiseEffect : MonoBehaviour
{
	public Shader shaderRGB;
	public Shader shaderYUV;
	public Texture2D grainTexture;
	public Texture2D scratchTexture;
	public float grainIntensityMin;
	public float grainIntensityMax;
	public float grainSize;
	public float scratchIntensityMin;
	public float scratchIntensityMax;
	public int scratchFPS;
	public float scratchJitter;
	public bool doRenderProcess;

	public void SetDoRenderProcessFlag(bool flag)
	{
		doRenderProcess = flag;
	}
}

public class TwirlEffect : MonoBehaviour
{
	public Shader shader;
	public Vector2 radius;
	public float angle;
	public Vector2 center;
	public bool doRenderProcess;

	public void SetDoRenderProcessFlag(bool flag)
	{
		doRenderProcess = flag;
	}
}

public class VortexEffect : MonoBehaviour
{
	public Shader shader;
	public Vector2 radius;
	public float angle;
	public Vector2 center;
	public bool doRenderProcess;

	public void SetDoRenderProcessFlag(bool flag)
	{
		doRenderProcess = flag;
	}
}
