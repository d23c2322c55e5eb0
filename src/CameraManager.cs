/*
 * Keeps one camera manager alive across scenes that owns a persistent 3D UI root, drives the
 * scene's main camera and controls a set of post-processing effects on it. The Instance getter
 * looks for an existing manager, then a prefab in Resources, then builds a bare object. It parents
 * the manager under a persistent "Managers" object and then runs InitImpl to create the 3D root.
 * Init is then called per scene: it moves "Main Camera" under that root, attaches the named camera
 * script and a UICamera, and either installs the effects in their off state or drops their
 * references. Each effect has an Enable toggle that pairs a default or zero parameter preset with
 * switching it on or off, and LateUpdate pushes per-layer render queues onto the 3D panels once
 * per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Unity's overloaded == treats a destroyed manager as null, so after destruction the getter
	/// runs its lookup again and InitImpl creates a new root.
	/// </summary>
	private static CameraManager _instance ;

	public static CameraManager Instance 
    {
		get
        {
            if(_instance == null)
            {
                // An instance already in the scene is preferred; InitImpl still runs on it below,
                // because it sits inside the same null branch.
                _instance = FindObjectOfType(typeof(CameraManager)) as CameraManager;
				
				if(_instance == null)
				{
					// The path becomes "prefab/script/CameraManager".
					string prefabName = "prefab/script/" + typeof(CameraManager).ToString() ;
					Object loaded = Resources.Load(prefabName);
					// Resources.Load returns null when nothing is at the path, so Instantiate is
					// only reached with a real asset; the cast yields null if the clone is not a
					// GameObject.
					GameObject prefab = loaded != null ? Instantiate(loaded) as GameObject : null;
					if(prefab != null)
					{
						_instance = prefab.GetComponent<CameraManager>() ;
					}
					// Used both when the prefab is absent and when it lacks a CameraManager
					// component.
					if(_instance == null)
					{
						GameObject target = new GameObject(typeof(CameraManager).ToString()) ;
						_instance = target.AddComponent<CameraManager>() ;
					}
					
					// A "Managers" object found by name is reused rather than duplicated; marking
					// it DontDestroyOnLoad also keeps its children, the manager included, across
					// scene loads.
					GameObject parent = GameObject.Find("Managers") ;
					if(parent == null)
					{
						parent = new GameObject("Managers") ;		
					}
					DontDestroyOnLoad(parent);
					
					_instance.transform.parent = parent.transform ;
				}
                // Runs once each time _instance is filled, whichever of the three sources supplied
                // it; Init depends on the Root3DScene it creates.
                _instance.InitImpl();
            }
            return _instance;
        }
    }
	
	/// <summary>
	/// Precondition: cameraScriptName must name a component type deriving from CameraBase,
	/// otherwise the as-casts leave cameraScript null when its Init is called. If no "Main Camera"
	/// object exists, nothing changes, including the effect references left by an earlier scene.
	/// </summary>
	public void Init(string cameraScriptName)
	{
		sceneCamera = GameObject.Find("Main Camera");
		if(sceneCamera != null)
		{
		    //get camera and add UI camera
			sceneCamera.transform.parent = Root3DScene.transform;
			// An existing script is reused first, so calling Init again on the same camera does
			// not stack duplicate components; the UICamera check below does the same.
			cameraScript = sceneCamera.GetComponent(cameraScriptName) as CameraBase;
			if(cameraScript == null)
			{
				cameraScript = sceneCamera.AddComponent(cameraScriptName) as CameraBase;
			}
			UICamera uicamera = sceneCamera.GetComponent<UICamera>();
			if( uicamera == null)
			{
				sceneCamera.AddComponent<UICamera>();
			}

            Camera cam = sceneCamera.GetComponent<Camera>();

            // The camera script receives the Camera component of the same object it is attached
            // to.
            cameraScript.Init(cam);
		
			//if scene is battle, setup camera effects otherwise release them
			SceneType scene = SceneManager.Instance.NowScene;
			// Only the two battle scene types get effect components; in every other scene the
			// references are cleared, so the Enable methods turn into no-ops.
			if( scene == SceneType.ST_BATTLE ||
				scene == SceneType.ST_TRAINING_BATTLE)
			{
	        	SetupCameraEffect();
			}
			else
			{
				ResetCameraEffect();
			}
		}
	}
	

	/// <summary>
	/// Only drops references; components already on the camera stay attached. The Noise setters
	/// null-check, but the other per-parameter setters do not, so those must not be called after
	/// this.
	/// </summary>
	private void ResetCameraEffect()
	{
        BlurScript   = null;
        MtBlScript   = null;
        ClCrScript   = null;
        CnStScript   = null;
        GlowScript   = null;
        NoiseScript  = null;
        TwirlScript  = null;
        VortexScript = null;
        CamMtBlScript = null;
        FEScript     = null;
        VGScript     = null;
	}

	/// <summary>
	/// Each effect follows the same steps: reuse the component if present, otherwise add it and
	/// assign its shaders and resources, then leave it off with zeroed parameters. Blur,
	/// MotionBlur, Fisheye, Vignetting, ColorCorrection, ContrastStretch and Glow are switched off
	/// through enabled. CameraMotionBlur, Noise, Twirl and Vortex stay enabled and are gated
	/// through SetDoRenderProcessFlag instead. Requires sceneCamera to be set, which Init
	/// guarantees.
	/// </summary>
	private void SetupCameraEffect()
	{
        //BlurEffect
        BlurScript = sceneCamera.GetComponent("BlurEffect") as BlurEffect;
        if (BlurScript == null)
        {
            BlurScript = sceneCamera.AddComponent("BlurEffect") as BlurEffect;
            // Shaders are assigned only to a newly added component; a component already on the
            // camera keeps whatever it had.
            BlurScript.blurShader = Shader.Find("Hidden/BlurEffectConeTap");
        }
        BlurScript.enabled = false;
        SetBlurParamZero();
        //MotionBlur
        MtBlScript = sceneCamera.GetComponent("MotionBlur") as MotionBlur;
        if (MtBlScript == null)
        {
            MtBlScript = sceneCamera.AddComponent("MotionBlur") as MotionBlur;
            MtBlScript.shader = Shader.Find("Hidden/MotionBlur");
        }
        MtBlScript.enabled = false;
        SetMotionBlurParamZero();
        //CamMotionBlur
        CamMtBlScript = sceneCamera.GetComponent("CameraMotionBlur") as CameraMotionBlur;
        if (CamMtBlScript == null)
        {
            CamMtBlScript = sceneCamera.AddComponent("CameraMotionBlur") as CameraMotionBlur;
            CamMtBlScript.shader = Shader.Find("Hidden/CameraMotionBlur");
            CamMtBlScript.dx11MotionBlurShader = Shader.Find("Hidden/CameraMotionBlurDX11");
            CamMtBlScript.replacementClear = Shader.Find("Hidden/MotionBlurClear");
            CamMtBlScript.noiseTexture = Resources.Load("Texture/MotionBlurJitter.png") as Texture2D;
            CamMtBlScript.filterType = CameraMotionBlur.MotionBlurFilter.LocalBlur;
        }
        // The component stays enabled; whether it renders is decided by the flag that
        // SetCameraMotionBlurEnable(false) clears two lines below.
        CamMtBlScript.enabled = true;
        SetCameraMotionBlurParamZero();
        SetCameraMotionBlurEnable(false);
        //Fisheye
        FEScript = sceneCamera.GetComponent("Fisheye") as Fisheye;
        if (FEScript == null)
        {
            FEScript = sceneCamera.AddComponent("Fisheye") as Fisheye;
            FEScript.fishEyeShader = Shader.Find("Hidden/FisheyeShader");
            // These match SetFishEyeParamDefault but are immediately zeroed by SetFishEyeParamZero
            // below, so they only survive until the first enable.
            FEScript.strengthX = 0.05f;
            FEScript.strengthY = 0.05f;
        }
        FEScript.enabled = false;
        SetFishEyeParamZero();
        //Vignetting
        VGScript = sceneCamera.GetComponent("Vignetting") as Vignetting;
        if (VGScript == null)
        {
            VGScript = sceneCamera.AddComponent("Vignetting") as Vignetting;
            VGScript.vignetteShader = Shader.Find("Hidden/Vignetting");
            VGScript.separableBlurShader = Shader.Find("Hidden/SeparableBlur");
            VGScript.chromAberrationShader = Shader.Find("Hidden/ChromaticAberration");
            // The starting values equal SetVignettingParamDefalut exactly.
            VGScript.intensity = 0.0f;
            VGScript.chromaticAberration = 0.0f;
            VGScript.axialAberration = 0.0f;
            VGScript.blur = 1.0f;
            VGScript.blurSpread = 2.0f;
            VGScript.luminanceDependency = 0.0f;
            VGScript.blurDistance = 0.0f;
        }
        VGScript.enabled = false;
        SetVignettingParamZero();
        //ColorCorrectionEffect
        ClCrScript = sceneCamera.GetComponent("ColorCorrectionEffect") as ColorCorrectionEffect;
        if (ClCrScript == null)
        {
            ClCrScript = sceneCamera.AddComponent("ColorCorrectionEffect") as ColorCorrectionEffect;
            ClCrScript.shader = Shader.Find("Hidden/Color Correction Effect");
        }
        // ColorCorrection has no parameter presets; it is only ever toggled on and off.
        ClCrScript.enabled = false;
        //ContrastStretchEffect
        CnStScript = sceneCamera.GetComponent("ContrastStretchEffect") as ContrastStretchEffect;
        if (CnStScript == null)
        {
            CnStScript = sceneCamera.AddComponent("ContrastStretchEffect") as ContrastStretchEffect;
            CnStScript.shaderLum = Shader.Find("Hidden/Contrast Stretch Luminance");
            CnStScript.shaderReduce = Shader.Find("Hidden/Contrast Stretch Reduction");
            CnStScript.shaderAdapt = Shader.Find("Hidden/Contrast Stretch Adaptation");
            CnStScript.shaderApply = Shader.Find("Hidden/Contrast Stretch Apply");
        }
        CnStScript.enabled = false;
        SetContrastStretchParamZero();
        //GlowEffect
        GlowScript = sceneCamera.GetComponent("GlowEffect") as GlowEffect;
        if (GlowScript == null)
        {
            GlowScript = sceneCamera.AddComponent("GlowEffect") as GlowEffect;
            GlowScript.compositeShader = Shader.Find("Hidden/GlowCompose");
            GlowScript.blurShader = Shader.Find("Hidden/GlowConeTap");
            GlowScript.downsampleShader = Shader.Find("Hidden/Glow Downsample");
        }
        GlowScript.enabled = false;
        SetGlowParamZero();
        //NoiseEffect
        NoiseScript = sceneCamera.GetComponent("NoiseEffect") as NoiseEffect;
        if (NoiseScript == null)
        {
            NoiseScript = sceneCamera.AddComponent("NoiseEffect") as NoiseEffect;
            NoiseScript.shaderRGB = Shader.Find("Hidden/Noise Shader RGB");
            NoiseScript.shaderYUV = Shader.Find("Hidden/Noise Shader YUV");
            NoiseScript.grainTexture = Resources.Load("Textures/NoiseEffectGrain") as Texture2D;
            NoiseScript.scratchTexture = Resources.Load("Textures/NoiseEffectScratch") as Texture2D;
        }
        // Kept enabled and gated by its render flag, as with camera motion blur above.
        NoiseScript.enabled = true;
        SetNoiseParamZero();
        SetNoiseEnable(false);
        //TwirlEffect
        TwirlScript = sceneCamera.GetComponent("TwirlEffect") as TwirlEffect;
        if (TwirlScript == null)
        {
            TwirlScript = sceneCamera.AddComponent("TwirlEffect") as TwirlEffect;
            TwirlScript.shader = Shader.Find("Hidden/Twirt Effect Shader");
        }
        // Same pattern: component enabled, rendering off through the flag set by
        // SetTwirlEnable(false).
        TwirlScript.enabled = true;
        SetTwirlParamZero();
        SetTwirlEnable(false);
        //VortexEffect
        VortexScript = sceneCamera.GetComponent("VortexEffect") as VortexEffect;
        if (VortexScript == null)
        {
            VortexScript = sceneCamera.AddComponent("VortexEffect") as VortexEffect;
            VortexScript.shader = Shader.Find("Hidden/Twist Effect");
        }
        // Same pattern as Noise and Twirl.
        VortexScript.enabled = true;
        SetVortexParamZero();
        SetVortexEnable(false);
	}
	
	/// <summary>
	/// Unparenting matters because Root3DScene survives scene loads, so a camera left under it
	/// would be carried into the next scene. Effect references are not cleared here.
	/// </summary>
	public void DetachSceneCamera()
	{
		if(sceneCamera != null)
		{
			sceneCamera.transform.parent = null;
			sceneCamera = null;
		}
	}
	
	public Camera Get3DSceneCamera
	{
		get
		{
			// Valid only while a camera is attached, that is after a successful Init and before
			// DetachSceneCamera; otherwise sceneCamera is null.
			Camera arcam = sceneCamera.GetComponent<Camera>();
			return arcam;
		}
	}
	public GameObject Get3DSceneRoot
	{
		get
		{
			return Root3DScene;
		}
	}
	
	public CameraBase CameraScript{get{return cameraScript;}}
	
	/// <summary>
	/// Maps a layer to a direct child of the Anchor object by name. Layers missing from
	/// scene3DLayerName, such as INVALID_LAYER, return null, while a listed layer requires that
	/// child to exist in the prefab.
	/// </summary>
	public GameObject Get3DPanelLayer(UILayer layer)
	{
        GameObject parent = null;
		if(scene3DLayerName.ContainsKey(layer))
		{
			Transform p = Anchor3DScene.transform.Find(scene3DLayerName[layer]);
			parent = p.gameObject;		
		}	
	
		return parent;
	}
	
	/// <summary>
	/// Builds the persistent 3D root from a Resources prefab on layer 0; the prefab must have a
	/// direct child named "Anchor", which Get3DPanelLayer and LateUpdate depend on.
	/// </summary>
	private void InitImpl()
	{
		Root3DScene = Instantiate(Resources.Load("prefab/UIparts/Root3dScene")) as GameObject;
		Root3DScene.name = "Root3DScene";
        DontDestroyOnLoad(Root3DScene);
		Root3DScene.layer = 0;
		Transform trans = Root3DScene.transform;
		// With no parent, local position equals world position, so the root sits 10 units above
		// the origin.
		trans.localPosition = new Vector3(0,10,0);
		trans.localScale = Vector3.one;
		Anchor3DScene = Root3DScene.transform.Find("Anchor").gameObject;
	}
	
	/// <summary>
	/// Unknown layers fall back to the LAYER_MIDDLE queue; for example LAYER_FG_EFFECT gives 4500,
	/// while INVALID_LAYER gives 3000.
	/// </summary>
	public int GetRenderQueue(UILayer layer)
	{
        int queue = scene3DRenderQueue[UILayer.LAYER_MIDDLE];
		if(scene3DRenderQueue.ContainsKey(layer))
		{
			queue = scene3DRenderQueue[layer];
		}
		return queue;
	}
	
	void LateUpdate()
	{
        // The frame check uses a static field, so even with more than one manager alive the panels
        // are processed once per frame.
        if (updateFrame != Time.frameCount)
        {
            updateFrame = Time.frameCount;

            // GetComponentsInChildren skips inactive objects by default, so panels that are
            // inactive this frame keep their previous queue until they become active.
            foreach (UIPanel panel in Anchor3DScene.GetComponentsInChildren<UIPanel>())
            {
                Scene3DLayer s3d = panel.GetComponent<Scene3DLayer>();
                if (s3d != null)
                {
                    // Every tagged panel is switched to explicit mode, but one whose uiLayer is
                    // not in the table, such as the default INVALID_LAYER, keeps its existing
                    // starting queue.
                    panel.renderQueue = UIPanel.RenderQueue.Explicit;
                    if (scene3DRenderQueue.ContainsKey(s3d.uiLayer))
                    {
                        panel.startingRenderQueue = scene3DRenderQueue[s3d.uiLayer];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts at -1 so the first LateUpdate always passes, since Time.frameCount is never negative.
    /// </summary>
    static int updateFrame = -1;

    /// <summary>
    /// All Enable methods share this shape: the null check makes them no-ops before setup or
    /// outside battle scenes. Enabling applies the default preset and disabling applies the zero
    /// preset, for example SetBlurEnable(true) gives 3 iterations and a spread of 0.6.
    /// </summary>
    public void SetBlurEnable(bool b)
    {
        if (BlurScript != null)
        {
            BlurScript.enabled = b;
            if (b) SetBlurParamDefault();
            else SetBlurParamZero();
        }
    }
    //MotionBlur
    public void SetMotionBlurEnable(bool b)
    {
        // The component is switched through enabled and its parameters are set to match.
        if (MtBlScript != null)
        {
            MtBlScript.enabled = b;
            if (b) SetMotionBlurParamDefault();
            else SetMotionBlurParamZero();
        }
    }
    //CameraMotionBlur
    public void SetCameraMotionBlurEnable(bool b)
    {
        if (CamMtBlScript != null)
        {
            // Uses the render flag rather than enabled, because SetupCameraEffect leaves this
            // component enabled.
            CamMtBlScript.SetDoRenderProcessFlag(b);
            if (b) SetCameraMotionBlurParamDefault();
            else SetCameraMotionBlurParamZero();
        }
    }
    //Fisheye
    public void SetFishEyeEnable(bool b)
    {
        if (FEScript != null)
        {
            FEScript.enabled = b;
            if (b) SetFishEyeParamDefault();
            else SetFishEyeParamZero();
        }
    }
    //Vignetting
    public void SetVignettingEnable(bool b)
    {
        if (VGScript != null)
        {
            VGScript.enabled = b;
            // Enabling vignetting with the default preset sets only blur 1 and blurSpread 2;
            // intensity and aberrations stay 0.
            if (b) SetVignettingParamDefalut();
            else SetVignettingParamZero();
        }
    }
    //ColorCorrectionEffect
    public void SetColorCorrectionEnable(bool b)
    {
        if (ClCrScript != null)
        {
            // No preset is applied, so the parameters keep whatever values the component already
            // had.
            ClCrScript.enabled = b;
        }
    }
    //ContrastStretchEffect
    public void SetContrastStretchEnable(bool b)
    {
        if (CnStScript != null)
        {
            CnStScript.enabled = b;
            if (b) SetContrastStretchParamDefault();
            else SetContrastStretchParamZero();
        }
    }
    //GlowEffect
    public void SetGlowEnable(bool b)
    {
        if (GlowScript != null)
        {
            GlowScript.enabled = b;
            if (b) SetGlowParamDefault();
            else SetGlowParamZero();
        }
    }
    //NoiseEffect
    public void SetNoiseEnable(bool b)
    {
        if (NoiseScript != null)
        {
            NoiseScript.SetDoRenderProcessFlag(b);
            if (b) SetNoiseParamDefault();
            else SetNoiseParamZero();
        }
    }
    //TwirlEffect
    public void SetTwirlEnable(bool b)
    {
        if (TwirlScript != null)
        {
            TwirlScript.SetDoRenderProcessFlag(b);
            if (b) SetTwirlParamDefault();
            else SetTwirlParamZero();
        }
    }
    //VortexEffect
    public void SetVortexEnable(bool b)
    {
        if (VortexScript != null)
        {
            VortexScript.SetDoRenderProcessFlag(b);
            if (b) SetVortexParamDefault();
            else SetVortexParamZero();
        }
    }
    /// <summary>
    /// The Blur setters, like the MotionBlur, CameraMotionBlur, Fisheye, Vignetting,
    /// ContrastStretch, Glow, Twirl and Vortex ones, dereference their script without a null check,
    /// so they need SetupCameraEffect to have run.
    /// </summary>
    public void SetBlurIterations(int nParam = 3)
    {
        BlurScript.iterations = nParam;
    }
    public void SetBlurSpread(float fParam = 0.6f)
    {
        BlurScript.blurSpread = fParam;
    }
    public void SetBlurParamDefault()
    {
        SetBlurIterations();
        SetBlurSpread();
    }
    public void SetBlurParamZero()
    {
        // Zero iterations and zero spread together are the off preset that SetupCameraEffect and
        // SetBlurEnable(false) apply.
        SetBlurIterations(0);
        SetBlurSpread(0);
    }
    public void SetMotionBlurAmount(float fParam = 0.8f)
    {
        MtBlScript.blurAmount = fParam;
    }
    public void SetMotionBlurParamDefault()
    {
        SetMotionBlurAmount();
    }
    public void SetMotionBlurParamZero()
    {
        // The enabled preset is 0.8.
        SetMotionBlurAmount(0);
    }
    /// <summary>
    /// The on preset: scales 1, velocity clamped between 0.1 and 10, velocityScale 2, softZDistance
    /// 0.05 and downsample 4.
    /// </summary>
    public void SetCameraMotionBlurParamDefault()
    {
        CamMtBlScript.movementScale  = 1.0f;
        CamMtBlScript.rotationScale  = 1.0f;
        CamMtBlScript.maxVelocity    = 10.0f;
        CamMtBlScript.minVelocity    = 0.1f;
        CamMtBlScript.velocityScale  = 2.0f;
        CamMtBlScript.softZDistance  = 0.05f;
        CamMtBlScript.velocityDownsample = 4;
    }
    public void SetCameraMotionBlurParamZero()
    {
        CamMtBlScript.movementScale = 0.0f;
        CamMtBlScript.rotationScale = 0.0f;
        CamMtBlScript.maxVelocity   = 0.0f;
        CamMtBlScript.minVelocity   = 0.0f;
        CamMtBlScript.velocityScale = 0.0f;
        CamMtBlScript.softZDistance = 0.0f;
        // Unlike the other fields, downsample is reset to 1 rather than 0.
        CamMtBlScript.velocityDownsample = 1;
    }
    //Fisheye
    public void SetFisheyeStrX(float x = 0.05f)
    {
        FEScript.strengthX = x;
    }
    public void SetFisheyeStrY(float y = 0.05f)
    {
        FEScript.strengthY = y;
    }
    /// <summary>
    /// Passes 0.05 explicitly, the same value as the setters' defaults.
    /// </summary>
    public void SetFishEyeParamDefault()
    {
        SetFisheyeStrX(0.05f);
        SetFisheyeStrY(0.05f);
    }
    public void SetFishEyeParamZero()
    {
        SetFisheyeStrX(0);
        SetFisheyeStrY(0);
    }
    /// <summary>
    /// Differs from the zero preset only in blur (1 vs 0) and blurSpread (2 vs 0).
    /// </summary>
    public void SetVignettingParamDefalut()
    {
        VGScript.intensity = 0.0f;
        VGScript.chromaticAberration = 0.0f;
        VGScript.axialAberration = 0.0f;
        VGScript.blur = 1.0f;
        VGScript.blurSpread = 2.0f;
        VGScript.luminanceDependency = 0.0f;
        VGScript.blurDistance = 0.0f;
    }
    public void SetVignettingParamZero()
    {
        VGScript.intensity = 0.0f;
        VGScript.chromaticAberration = 0.0f;
        VGScript.axialAberration = 0.0f;
        VGScript.blur = 0.0f;
        VGScript.blurSpread = 0.0f;
        VGScript.luminanceDependency = 0.0f;
        VGScript.blurDistance = 0.0f;
    }
    //ContrastStretchEffect
    public void SetContrastStretchAdaptionSpeed(float fParam = 0.02f)
    {
        CnStScript.adaptationSpeed = fParam;
    }
    public void SetContrastStretchLimitMin(float fParam = 0.2f)
    {
        CnStScript.limitMinimum = fParam;
    }
    public void SetContrastStretchLimitMax(float fParam = 0.6f)
    {
        CnStScript.limitMaximum = fParam;
    }
    /// <summary>
    /// The defaults are adaptation speed 0.02, minimum limit 0.2 and maximum limit 0.6.
    /// </summary>
    public void SetContrastStretchParamDefault()
    {
        SetContrastStretchAdaptionSpeed();
        SetContrastStretchLimitMin();
        SetContrastStretchLimitMax();
    }
    public void SetContrastStretchParamZero()
    {
        SetContrastStretchAdaptionSpeed(0f);
        SetContrastStretchLimitMin(0f);
        SetContrastStretchLimitMax(0f);
    }
    //GlowEffect
    public void SetGlowIntensity(float fParam = 1.5f)
    {
        GlowScript.glowIntensity = fParam;
    }
    public void SetGlowBlurIterations(int nParam = 3)
    {
        GlowScript.blurIterations = nParam;
    }
    public void SetGlowBlurSpread(float fParam = 0.7f)
    {
        GlowScript.blurSpread = fParam;
    }
    /// <summary>
    /// The defaults are intensity 1.5, 3 blur iterations and spread 0.7.
    /// </summary>
    public void SetGlowParamDefault()
    {
        SetGlowIntensity();
        SetGlowBlurIterations();
        SetGlowBlurSpread();
    }
    public void SetGlowParamZero()
    {
        SetGlowIntensity(0f);
        SetGlowBlurIterations(0);
        SetGlowBlurSpread(0);
    }
    //NoiseEffect
    public void SetNoiseGrainIntensityMin(float fParam = 0.1f)
    {
        // The Noise setters are the only per-parameter setters that check for null, so they do
        // nothing when no noise component is set up.
        if (NoiseScript != null)
        {
            NoiseScript.grainIntensityMin = fParam;
        }
    }
    public void SetNoiseGrainIntensityMax(float fParam = 0.2f)
    {
        if (NoiseScript != null)
        {
            NoiseScript.grainIntensityMax = fParam;
        }
    }
    public void SetNoiseGrainSize(float fParam = 2f)
    {
        if (NoiseScript != null)
        {
            NoiseScript.grainSize = fParam;
        }
    }
    public void SetNoiseScratchIntensityMin(float fParam = 0.05f)
    {
        if (NoiseScript != null)
        {
            NoiseScript.scratchIntensityMin = fParam;
        }
    }
    public void SetNoiseScratchIntensityMax(float fParam = 0.25f)
    {
        if (NoiseScript != null)
        {
            NoiseScript.scratchIntensityMax = fParam;
        }
    }
    public void SetNoiseScratchFPS(int nParam = 10)
    {
        if (NoiseScript != null)
        {
            NoiseScript.scratchFPS = nParam;
        }
    }
    public void SetNoiseScratchJitter(float fParam = 0.01f)
    {
        if (NoiseScript != null)
        {
            NoiseScript.scratchJitter = fParam;
        }
    }
    /// <summary>
    /// The defaults are grain intensity 0.1 to 0.2, grain size 2, scratch intensity 0.05 to 0.25,
    /// 10 scratch FPS and jitter 0.01.
    /// </summary>
    public void SetNoiseParamDefault()
    {
        SetNoiseGrainIntensityMin();
        SetNoiseGrainIntensityMax();
        SetNoiseGrainSize();
        SetNoiseScratchIntensityMin();
        SetNoiseScratchIntensityMax();
        SetNoiseScratchFPS();
        SetNoiseScratchJitter();
    }
    public void SetNoiseParamZero()
    {
        SetNoiseGrainIntensityMin(0.0f);
        SetNoiseGrainIntensityMax(0.0f);
        SetNoiseGrainSize(0.0f);
        SetNoiseScratchIntensityMin(0.0f);
        SetNoiseScratchIntensityMax(0.0f);
        SetNoiseScratchFPS(0);
        SetNoiseScratchJitter(0.0f);
    }
    //TwirlEffect
    public void SetTwirlRadiusX(float fParam = 0.4f)
    {
        // Writing a single component like this compiles only because radius and center are fields;
        // a Vector2 property would return a copy and the compiler rejects it.
        TwirlScript.radius.x = fParam;
    }
    public void SetTwirlRadiusY(float fParam = 0.4f)
    {
        TwirlScript.radius.y = fParam;
    }
    public void SetTwirlAngle(float fParam = 50f)
    {
        TwirlScript.angle = fParam;
    }
    public void SetTwirlCenterX(float fParam = 0.5f)
    {
        TwirlScript.center.x = fParam;
    }
    public void SetTwirlCenterY(float fParam = 0.5f)
    {
        TwirlScript.center.y = fParam;
    }
    /// <summary>
    /// The defaults are radius 0.4 by 0.4, angle 50 and center 0.5, 0.5 (the middle of the screen);
    /// the zero preset below also moves the center to 0, 0.
    /// </summary>
    public void SetTwirlParamDefault()
    {
        SetTwirlRadiusX();
        SetTwirlRadiusY();
        SetTwirlAngle();
        SetTwirlCenterX();
        SetTwirlCenterY();
    }
    public void SetTwirlParamZero()
    {
        SetTwirlRadiusX(0);
        SetTwirlRadiusY(0);
        SetTwirlAngle(0);
        SetTwirlCenterX(0);
        SetTwirlCenterY(0);
    }
    //VortexEffect
    public void SetVortexRadiusX(float fParam = 0.4f)
    {
        VortexScript.radius.x = fParam;
    }
    public void SetVortexRadiusY(float fParam = 0.4f)
    {
        VortexScript.radius.y = fParam;
    }
    public void SetVortexAngle(float fParam = 50f)
    {
        VortexScript.angle = fParam;
    }
    public void SetVortexCenterX(float fParam = 0.5f)
    {
        VortexScript.center.x = fParam;
    }
    public void SetVortexCenterY(float fParam = 0.5f)
    {
        VortexScript.center.y = fParam;
    }
    /// <summary>
    /// Uses the same default values as the twirl preset.
    /// </summary>
    public void SetVortexParamDefault()
    {
        SetVortexRadiusX();
        SetVortexRadiusY();
        SetVortexAngle();
        SetVortexCenterX();
        SetVortexCenterY();
    }
    public void SetVortexParamZero()
    {
        SetVortexRadiusX(0);
        SetVortexRadiusY(0);
        SetVortexAngle(0);
        SetVortexCenterX(0);
        SetVortexCenterY(0);
    }

	#region variable
	//data
	private GameObject sceneCamera = null;
	/// <summary>
	/// Set by Init and kept until the next Init; DetachSceneCamera does not clear it.
	/// </summary>
	private CameraBase cameraScript = null;
	/// <summary>
	/// Created by InitImpl and kept across scene loads; the scene camera is parented under it.
	/// </summary>
	private GameObject Root3DScene = null;
	/// <summary>
	/// Parent of the 3D UI panels; LateUpdate scans it every frame and Get3DPanelLayer looks up
	/// children under it.
	/// </summary>
	private GameObject Anchor3DScene = null;
    //Image Effect Script
    private BlurEffect     BlurScript    = null;
    /// <summary>
    /// Each effect reference is non-null only after SetupCameraEffect and is cleared again by
    /// ResetCameraEffect.
    /// </summary>
    private MotionBlur     MtBlScript    = null;
    private ColorCorrectionEffect ClCrScript = null;
    private ContrastStretchEffect CnStScript = null;
    private GlowEffect     GlowScript    = null;
    private NoiseEffect    NoiseScript   = null;
    private TwirlEffect    TwirlScript   = null;
    private VortexEffect   VortexScript  = null;
    private CameraMotionBlur CamMtBlScript = null;
    private Fisheye FEScript   = null;
    private Vignetting VGScript = null;

    //setting
    private Dictionary<UILayer,int> scene3DRenderQueue = new Dictionary<UILayer,int>() {
												{UILayer.LAYER_FOREFRONT,5000},
												{UILayer.LAYER_FRONT,4000},
												{UILayer.LAYER_MIDDLE,3000},
												{UILayer.LAYER_REAR,2000},
												{UILayer.LAYER_REARMOST,1000},
												{UILayer.LAYER_BG_EFFECT,1500},
												{UILayer.LAYER_FG_EFFECT,4500}
	};
    /// <summary>
    /// Covers the same seven layers as the render queue table above, whose order from back to front
    /// is rearmost 1000, background effect 1500, rear 2000, middle 3000, front 4000, foreground
    /// effect 4500 and forefront 5000. Each name here must match a direct child of the Anchor
    /// object.
    /// </summary>
    private Dictionary<UILayer, string> scene3DLayerName = new Dictionary<UILayer, string>() {
												{UILayer.LAYER_FOREFRONT,"PanelForefront"},
												{UILayer.LAYER_FRONT,"PanelFront"},
												{UILayer.LAYER_MIDDLE,"PanelMiddle"},
												{UILayer.LAYER_REAR,"PanelRear"},
												{UILayer.LAYER_REARMOST,"PanelRearmost"},
												{UILayer.LAYER_BG_EFFECT,"PanelBgEffect"},
												{UILayer.LAYER_FG_EFFECT,"PanelFgEffect"}
	};
	#endregion

};

/// <summary>
/// Marker component that LateUpdate reads from panels under the anchor to pick their render queue.
/// </summary>
public class Scene3DLayer : MonoBehaviour
{
	/// <summary>
	/// The default INVALID_LAYER is not in either table, so a marker left at it gets explicit mode
	/// but no starting queue.
	/// </summary>
	public UILayer uiLayer = UILayer.INVALID_LAYER;
};
