/*
 * Runtime component for a placed prop, together with the serializable record used to save one.
 * Width and depth are kept as the transform's scale relative to the template dimensions. Dynamic
 * props get a Pickable and a kinematic Rigidbody in Start, which MakeDynamic and MakeStatic
 * toggle. The PropAreas collected in Awake are what the floor placing tool tests for obstruction.
 */
using UnityEngine;

using BELVONO.Interaction;

[System.Serializable]
public class PropSave
{
	public string templateIdentifier;
	public SVector3 position;
	public SVector3 scale;
	public SQuaternion rotation;
	public Disability disability;
}

public class Prop : MonoBehaviour
{
    public PropTemplate propTemplate;
    [System.NonSerialized]
    public PropArea[] propAreas;
    [System.NonSerialized]
    public Wall wall;
    public Disability disability = Disability.Physical;
    
    Pickable pickable;
    Rigidbody rb;
    
    public float width
    {
    	// A template 0.8 wide with an x scale of 1.5 reports a width of 1.2; the setter divides by
    	// the template width to get back to a scale.
    	get	{ return transform.localScale.x * propTemplate.dimensions.x; }
    	set
    	{
    		transform.localScale = new Vector3(value / propTemplate.dimensions.x,
    			transform.localScale.y, transform.localScale.z);
    	}
    }

    public float depth
    {
    	get	{ return transform.localScale.z * propTemplate.dimensions.z; }
    	set
    	{
    		transform.localScale = new Vector3(transform.localScale.x,
    			transform.localScale.y, value / propTemplate.dimensions.z);
    	}
    }

    void Awake()
    {
        propAreas = gameObject.GetComponentsInChildren<PropArea>();
    }

    void Start()
    {
        // MakeDynamic and MakeStatic use the components set up here, so for dynamic props they
        // need Start to have run.
        if(propTemplate.propType == PropType.Dynamic)
        {   // automatically configure pickable if object is dynamic
            pickable = GetComponent<Pickable>();
            if(pickable == null) pickable = gameObject.AddComponent<Pickable>();
            pickable.enabled = false;

            rb = GetComponent<Rigidbody>();
            if(rb == null) rb = gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
        }
    }

    public void OnDestroy()
    {
        // The singleton is tested before use, so removal proceeds when it is absent.
        if(Singleton<DisabilityProblems>.instance)
        {
            Singleton<DisabilityProblems>.instance.UnsetEvent(this, DisabilityProblemEvent.Invalid);
        }
    }

    public void MakeDynamic()
    {
        if(propTemplate.propType == PropType.Dynamic)
        {
            pickable.enabled = true;
            rb.isKinematic = false;
        }
    }

    public void MakeStatic()
    {
        if(propTemplate.propType == PropType.Dynamic)
        {
            pickable.enabled = false;
            rb.isKinematic = true;
        }
    }

    /// <summary>
    /// Stores the template by its identifier, along with world position, world rotation and local
    /// scale, so width and depth survive through the scale.
    /// </summary>
    public PropSave GetPropSave()
    {
        return new PropSave()
        {
            templateIdentifier = propTemplate.uniqueIdentifier,
            position = transform.position,
            rotation = transform.rotation,
            scale = transform.localScale,
            disability = disability,
        };
    }
    
}
