/*
 * Draws a blob shadow under a target as a five-vertex square fan mesh, made of a center and four
 * corners. The shadow follows the target every frame and, when permitted, bends its corners to the
 * ground. Start builds the vertex offsets and two meshes. UpdateMesh alternates between those
 * meshes whenever vertices change. LateUpdate places the shadow at the parent's y plus height.
 * While CanUpdate has granted updates, LateUpdate samples the ground under one vertex per frame,
 * so each call to CanUpdate allows five samples.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour
{
	const int VERTEX_NUM = 5;

	public Material material;
	public float height;
	public float radius = 0.5f;
	public bool transformation;

	int vertexToTest;

	Vector3[] vertices = new Vector3[VERTEX_NUM];
	Vector3[] originOffsets = new Vector3[VERTEX_NUM];

	public Transform targetObj;
	Transform cached_transform;

	Mesh meshA;
	Mesh meshB;
	bool meshFlip;

	MeshFilter meshFilter;

	static readonly Vector2[] uvs = new Vector2[]
	{
		new Vector2(0.5f, 0.5f),
		new Vector2(0, 0),
		new Vector2(1, 0),
		new Vector2(0, 1),
		new Vector2(1, 1),
	};

	static readonly int[] triangles = new int[]
	{
		0, 2, 1,
		0, 4, 2,
		0, 3, 4,
		0, 1, 3,
	};

	int canUpdateNum;

	public void CanUpdate()
	{
		// Grants one sample per vertex: five frames of ground checks.
		canUpdateNum = originOffsets.Length;
	}

    void Awake()
    {
		meshFilter = gameObject.AddComponent<MeshFilter>();

		Renderer renderer = gameObject.AddComponent<MeshRenderer>();
		renderer.material = material;
    }

	void Start()
	{
		cached_transform = gameObject.transform;

		if (targetObj != null)
		{
			// Corners sit at plus or minus offset on both x and z. For example, radius 0.5 gives
			// an offset of about 0.707.
			float offset = radius * 1.414f;
			originOffsets[0] = new Vector3(0, 0, 0);
			originOffsets[1] = new Vector3(-offset, 0, -offset);
			originOffsets[2] = new Vector3( offset, 0, -offset);
			originOffsets[3] = new Vector3(-offset, 0,  offset);
			originOffsets[4] = new Vector3( offset, 0,  offset);
			originOffsets.CopyTo(vertices, 0);

			GenerateShadowMesh(ref meshA);
			GenerateShadowMesh(ref meshB);

			UpdateMesh();
		}
	}

	void OnDestroy()
	{
		if (meshA != null)
			Destroy(meshA);
		if (meshB != null)
			Destroy(meshB);
	}

	void GenerateShadowMesh(ref Mesh mesh)
	{
		if (mesh == null)
			mesh = new Mesh();

		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	}

	/// <summary>
	/// meshFlip selects the mesh that is not currently assigned to the filter. The mesh being
	/// edited is therefore not the one last handed to the renderer.
	/// </summary>
	void UpdateMesh()
	{
		Mesh mesh;
		if (meshFlip)
			mesh = meshA;
		else
			mesh = meshB;

		mesh.vertices = vertices;
		mesh.RecalculateBounds();

		meshFilter.mesh = mesh;
		meshFlip = !meshFlip;
	}

	void LateUpdate()
	{
		if (targetObj != null)
		{
			// 非センシティブ
			if (transform != null && transform.parent != null)
			{
				float parentY = transform.parent.position.y;
				Vector3 newPos = targetObj.position;
				newPos.y = parentY + height;
				cached_transform.position = newPos;
				// The rotation is zeroed every frame so the square stays axis-aligned whatever the
				// parent's rotation is.
				cached_transform.eulerAngles = Vector3.zero;
			}

			// センシティブ
			if (transformation && canUpdateNum > 0)
			{
				// 1つの頂点につき1回更新する
				vertexToTest = vertexToTest + 1;
				// The index cycles 0 to 4, moving on one vertex per sampling frame.
				if (vertexToTest >= originOffsets.Length)
					vertexToTest = 0;

				Vector3 origin = targetObj.position + originOffsets[vertexToTest];
				// NegativeInfinity is treated as "no ground found", and the vertex then falls back
				// to plain height.
				float ground = FieldUtility.GetGroundHeight(origin, 2f);
				if (ground != float.NegativeInfinity)
				{
					// Vertices are local to the shadow, so the ground height becomes an offset
					// from the target's y. For example, ground 3.2, target y 3.0 and height 0.05
					// give 0.25.
					ground = ground - targetObj.position.y + height;
				}
				else
				{
					ground = height;
				}

				// 変更が必要な頂点のみバッファを更新する
				// マージンはY軸に1cm
				if ((vertices[vertexToTest].y - 0.01f) > ground
				||	(vertices[vertexToTest].y + 0.01f) < ground)
				{
					vertices[vertexToTest].y = ground;
					UpdateMesh();
				}

				// The budget is spent even when the vertex did not move.
				canUpdateNum = canUpdateNum - 1;
			}
		}
	}
}
