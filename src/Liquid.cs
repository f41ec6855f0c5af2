/*
 * Animates two quad meshes that show a liquid level, one on each side, by moving their top
 * vertices and UVs to a height measured in steps. LiquidChange tweens the Step property to a
 * target over one second. Meanwhile LiquidSmoothChange applies Step to both meshes every frame and
 * keeps the optional particle systems at the surface. InitLiquid must run before LiquidChange.
 */
using UnityEngine;
using System.Collections;

public class Liquid : MonoBehaviour 
{
	public GameObject bloodParticle;
	protected ParticleSystem bloodParticleSystem_1;
	protected ParticleSystem bloodParticleSystem_2;
	
	public GameObject _liquid_R;
	public GameObject _liquid_L;
    protected GoTween _tween;
	
	public Blood Liqui_R;
	public Blood Liqui_L;
	private float _step;
	/// <summary>
	/// Starts at 10000 so the first LiquidChange call proceeds; a repeated call with the same
	/// target is ignored.
	/// </summary>
	private float lastStep = 10000;
    public float Step
	{
		get{ return _step;}
		set{ _step = value; }
	}
	
	private void Awake()
	{
		Liqui_R = new Blood(_liquid_R);
		Liqui_L = new Blood(_liquid_L);
		
		if(bloodParticle)
		{
			// Both particle systems are instantiated from the Resources prefab named
			// bloodParticle, and the field only decides whether they are created.
			GameObject goBp = (GameObject)Instantiate(Resources.Load("bloodParticle"), transform.localPosition, Quaternion.identity);
			goBp.transform.parent = _liquid_R.transform;
			bloodParticleSystem_1 = goBp.GetComponent<ParticleSystem>();
			goBp = (GameObject)Instantiate(Resources.Load("bloodParticle"), transform.localPosition, Quaternion.identity);
			goBp.transform.parent = _liquid_L.transform;
			bloodParticleSystem_2 = goBp.GetComponent<ParticleSystem>();
			
		}
		
	}
	public void InitLiquid(int totalstep)
	{
		Liqui_R.initBlood(totalstep);
		Liqui_L.initBlood(totalstep);
		
        // Step begins at totalstep, so the first change animates down from full height to step 1.
        Step = totalstep;
		LiquidChange(1);
	}
	
	public void LiquidChange(float step)
	{
		if(lastStep == step)
			return;
		lastStep = step;
		
		StopParticles();
		StopAllCoroutines();
		Go.removeTween(_tween);
		
		// Go sets the property by its name, so Step must remain a public float property with that
		// name.
		_tween = Go.to(this, 1f, new GoTweenConfig().setEaseType(GoEaseType.CubicOut).floatProp("Step", step));
		StartCoroutine("LiquidSmoothChange");
		PlayParticles();
	}
	
	void StopParticles()
	{
		if(bloodParticleSystem_1)
		{
			bloodParticleSystem_1.Stop();
			bloodParticleSystem_2.Stop();
		}
	}
	
	void PlayParticles()
	{
		if(bloodParticleSystem_1 && Model.gameStarted)
		{
			bloodParticleSystem_1.Play();
			bloodParticleSystem_2.Play();
		}
	}
	
	void MoveParticles()
	{
		if(bloodParticleSystem_1)
		{
			bloodParticleSystem_1.transform.localPosition = new Vector3(0,Liqui_R.verticesTo[2].y, -0.5f);
			bloodParticleSystem_2.transform.localPosition = new Vector3(0,Liqui_L.verticesTo[2].y, -0.5f);	
		}

	}
	
	public IEnumerator LiquidSmoothChange()
	{
		float time = 1f; //time
        float t = 0;
        while (t < 1) {
            t += Time.deltaTime / time;
            Liqui_R.BloodChange(Step);
            Liqui_L.BloodChange(Step);
			MoveParticles();
			
			yield return null;
		}
	}
	
	public void OnCompleteLiquidChange()
	{
		
	}
	
	void OnDestroy()
	{
		StopCoroutine("LiquidSmoothChange");
	}
	
	
	//BLOOD class
	public class Blood
	{
		public int TotalStep;
		public Mesh mesh;
		
		public Vector3[] verticesFrom;
        public Vector3[] verticesTo;
	
	    public Vector2[] uvsFrom;
	    public Vector2[] uvsTo;
		
		public float meshHeight;
		public float meshChangeStep;
		public float meshStepAsPercentOfHeight;
		
		public float uvHeght;
	    public float uvChangeStep;
		
		public Blood(GameObject go)
		{
			// Keeps copies of the mesh's original vertices and UVs as the base for every later
			// change.
			mesh = go.GetComponent<MeshFilter>().mesh;	
			verticesFrom = Tools.CopyfromVector3(mesh.vertices);
			uvsFrom = Tools.CopyfromVector2(mesh.uv);
		}
		
		public void initBlood(int __TotalStep)
		{
			TotalStep = __TotalStep;
			verticesTo = Tools.CopyfromVector3(verticesFrom);
			uvsTo = Tools.CopyfromVector2(uvsFrom);
			meshHeight = mesh.bounds.extents.y * 2;
			uvHeght = uvsFrom[3].y - uvsFrom[1].y;
			
			// Height per step: a mesh 2 units high with TotalStep 4 gives 0.5, so step 3 puts the
			// top 1.5 above vertices 0 and 1.
			meshChangeStep = meshHeight / TotalStep;
			meshStepAsPercentOfHeight = meshChangeStep / meshHeight;			
			uvChangeStep = uvHeght / TotalStep;
		}
		
		public void BloodChange(float step)
		{
            // Only vertices 2 and 3 move, relative to vertices 0 and 1; the UVs move in
            // proportion, so the texture is cut rather than stretched.
            verticesTo[2].y = verticesTo[0].y + meshChangeStep * step;
            verticesTo[3].y = verticesTo[1].y + meshChangeStep * step;

			uvsTo[2].y = uvsTo[0].y + uvChangeStep * step;
			uvsTo[3].y = uvsTo[1].y + uvChangeStep * step;
	        mesh.uv = uvsTo;
			mesh.vertices = verticesTo;	
			
		}
	}
}
