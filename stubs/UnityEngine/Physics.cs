// Stand-in for the Unity engine's physics and rendering components (UnityEngine): colliders with
// bounds for the trigger checks, rigidbodies that hold a velocity, and the joint's fields. Nothing
// is simulated or drawn.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>Its bounds are axis-aligned around the object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public struct SoftJointLimit
	{
		public float limit;
	}

	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, axis, swingAxis;
		public bool autoConfigureConnectedAnchor = true, enableCollision;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}

	public class PhysicMaterial : Object { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }
}
