/*
 * Builds a cube mesh in the editor from up to six copies of one quad, each rotated into place and
 * given its own color and atlas region. Ticking refresh in the inspector while the object is
 * selected makes OnDrawGizmosSelected clear the flag and call MakeCube once. MakeCube counts the
 * enabled faces to size its arrays, then fills vertices, normals, colors, UVs and triangles face
 * by face in packed order. It writes them into one kept Mesh and assigns that mesh to the
 * MeshFilter.
 */
using UnityEngine;


/// RequireComponent ajoute automatiquement le composant spécifié en paramètre au game object.
/// Le game object devra avoir ce component s'il veut avoir des scripts attachés.
/// Noter aussi qu'on doit ajouter un autre composant comme celui-ci pour les light, les effects, etc
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
/// <summary>
/// class qui construit un mesh à l'aide d'une série de vertexs
/// </summary>


public class CubeMaker : MonoBehaviour
{
    /// <summary>
    /// Fetched on the first MakeCube; if the object has no MeshFilter, MakeCube returns without
    /// building.
    /// </summary>
    private MeshFilter filter;
    /// <summary>
    /// Created once and reused, so each rebuild overwrites the same mesh instead of making a new
    /// one.
    /// </summary>
    private Mesh mesh;

    //[SerializeField] permet à une variable private d'avoir une valeur editable dans l'inspecteur de Unity
    [SerializeField]
    private bool refresh;

    // un atlas est l'ensemble des textures
    [SerializeField]
    private Vector2 atlasSize = new Vector2(1024, 1024);

    /// <summary>
    /// Each face has an on/off flag, a vertex color and a pixel rectangle in the atlas; the
    /// rectangle is divided by atlasSize to get UVs, so the default 0,0,1024,1024 on a 1024 atlas
    /// covers the whole texture.
    /// </summary>
    [SerializeField]
    private bool topFace = true;
    [SerializeField]
    private Color topColor = Color.white;
    [SerializeField]
    private Rect topUV = new Rect(0, 0, 1024, 1024);

    [SerializeField]
    private bool bottomFace = true;
    [SerializeField]
    private Color bottomColor = Color.white;
    [SerializeField]
    private Rect bottomUV = new Rect(0, 0, 1024, 1024);

    [SerializeField]
    private bool leftFace = true;
    [SerializeField]
    private Color leftColor = Color.white;
    [SerializeField]
    private Rect leftUV = new Rect(0, 0, 1024, 1024);

    [SerializeField]
    private bool rightFace = true;
    [SerializeField]
    private Color rightColor = Color.white;
    [SerializeField]
    private Rect rightUV = new Rect(0, 0, 1024, 1024);

    [SerializeField]
    private bool frontFace = true;
    [SerializeField]
    private Color frontColor = Color.white;
    [SerializeField]
    private Rect frontUV = new Rect(0, 0, 1024, 1024);

    [SerializeField]
    private bool backFace = true;
    [SerializeField]
    private Color backColor = Color.white;
    [SerializeField]
    private Rect backUV = new Rect(0, 0, 1024, 1024);


    /// <summary>
    /// UV corners paired by index with baseVertices: (-0.5,-0.5) gets (1,0), (-0.5,0.5) gets (1,1),
    /// (0.5,0.5) gets (0,1) and (0.5,-0.5) gets (0,0).
    /// </summary>
    private Vector2[] baseUVs = new Vector2[]
    {
        Vector2.right,
        Vector2.one,
        Vector2.up,
        Vector2.zero
    };

    /// <summary>
    /// Normal of the unrotated quad, which lies on the z = +0.5 plane.
    /// </summary>
    private Vector3 baseNormal = Vector3.forward;

    //vertex qui dessinent une face
    private Vector3[] baseVertices = new Vector3[]
    {
        new Vector3(-0.5f,-0.5f,0.5f),
        new Vector3(-0.5f,0.5f,0.5f),
        new Vector3(0.5f,0.5f,0.5f),
        new Vector3(0.5f,-0.5f,0.5f)
    };

    /// <summary>
    /// Two triangles over the four base vertices; MakeCube adds the face's first vertex index to
    /// each entry.
    /// </summary>
    private int[] baseTriangles = new int[]
    {
        0,2,1,
        2,0,3
    };  


    // Use this for initialization
    void Start()
    {

    }

    //gizmos: petit outils dans l'editeur de retour visuel
    //ondrawgizmos: tous le temps
    private void OnDrawGizmosSelected()
    {
        // The flag resets before building so one tick gives one rebuild, not one per gizmo redraw.
        if (refresh)
        {
            refresh = false;
            MakeCube();
        }
    }

    void MakeCube()
    {
        if (filter == null)
        {
            filter = GetComponent<MeshFilter>();
        }

        if (filter == null)
        {
            return;
        }

        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.name = "Cube";
        }

        // Defaults only: every enabled face overwrites all four before use, and disabled faces
        // skip the loop body.
        Matrix4x4 transform = Matrix4x4.identity;
        Vector2 uvScale = Vector2.one * 1024f;
        Vector2 uvOffset = Vector2.zero;
        Color color = Color.white;

        int totalVertexCount = 0;


        if (frontFace)
        {
            totalVertexCount += 4;
        }
        if (leftFace)
        {
            totalVertexCount += 4;
        }
        if (topFace)
        {
            totalVertexCount += 4;
        }
        if (backFace)
        {
            totalVertexCount += 4;
        }
        if (rightFace)
        {
            totalVertexCount += 4;
        }
        if (bottomFace)
        {
            totalVertexCount += 4;
        }

        Vector3[] vertices = new Vector3[totalVertexCount];//recevra les coordonnées vertex de la structure mesh
        Vector3[] normals = new Vector3[totalVertexCount];
        Color[] colors = new Color[totalVertexCount];
        Vector2[] uvs = new Vector2[totalVertexCount];
        // Six indices per face; the count is a multiple of four so the ceiling never rounds: 24
        // vertices give 36 indices, and no enabled faces give empty arrays.
        int[] triangles = new int[Mathf.CeilToInt(totalVertexCount * 1.5f)];//* 1,5 car 1 quad (4 vertex) = 2 triangles. Le moteur de rendu (gpu) verra 6 vertex

        int countVertices = 0;
        int indexTriangle = 0;
        int j;

        // countVertices and indexTriangle advance only for enabled faces, so skipped faces leave
        // no gaps in the arrays.
        for (int i = 0; i < 6; i++) //on fait 6 fois (x2) car un cube a 6 faces
        {
            if (i == 0)
            {
                if (topFace)
                {
                    // Rotating -90 degrees about X moves the quad's center from z = +0.5 to y =
                    // +0.5, making it the top; the later angles put it at -y, -x, +x, +z and -z.
                    transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(-90, 0, 0), Vector3.one);
                    // Pixel rectangle to UV: a rect of (512, 0, 512, 512) on a 1024 atlas gives
                    // offset (0.5, 0) and scale (0.5, 0.5).
                    uvOffset = new Vector2(topUV.x / atlasSize.x, topUV.y / atlasSize.y);
                    uvScale = new Vector2(topUV.width / atlasSize.x, topUV.height / atlasSize.y);
                    color = topColor;
                }
                else
                {
                    continue;
                }
            }

            if (i == 1)
            {
                if (bottomFace)
                {
                    transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(90, 0, 0), Vector3.one);
                    uvOffset = new Vector2(bottomUV.x / atlasSize.x, bottomUV.y / atlasSize.y);
                    uvScale = new Vector2(bottomUV.width / atlasSize.x, bottomUV.height / atlasSize.y);
                    color = bottomColor;
                }
                else
                {
                    continue;
                }
            }

            if (i == 2)
            {
                if (leftFace)
                {
                    transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, -90, 0), Vector3.one);
                    uvOffset = new Vector2(leftUV.x / atlasSize.x, leftUV.y / atlasSize.y);
                    uvScale = new Vector2(leftUV.width / atlasSize.x, leftUV.height / atlasSize.y);
                    color = leftColor;
                }
                else
                {
                    continue;
                }
            }

            if (i == 3)
            {
                if (rightFace)
                {
                    transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 90, 0), Vector3.one);
                    uvOffset = new Vector2(rightUV.x / atlasSize.x, rightUV.y / atlasSize.y);
                    uvScale = new Vector2(rightUV.width / atlasSize.x, rightUV.height / atlasSize.y);
                    color = rightColor;
                }
                else
                {
                    continue;
                }
            }

            if (i == 4)
            {
                if (frontFace)
                {
                    transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, 0), Vector3.one);
                    uvOffset = new Vector2(frontUV.x / atlasSize.x, frontUV.y / atlasSize.y);
                    uvScale = new Vector2(frontUV.width / atlasSize.x, frontUV.height / atlasSize.y);
                    color = frontColor;
                }
                else
                {
                    continue;
                }
            }

            if (i == 5)
            {
                if (backFace)
                {
                    transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 180, 0), Vector3.one);
                    uvOffset = new Vector2(backUV.x / atlasSize.x, backUV.y / atlasSize.y);
                    uvScale = new Vector2(backUV.width / atlasSize.x, backUV.height / atlasSize.y);
                    color = backColor;
                }
                else
                {
                    continue;
                }
            }


            for (j = 0; j < 4; j++)
            {
                vertices[countVertices + j] = transform.MultiplyPoint(baseVertices[j]);//on applique la rotation au vertex. le vector3 resultant est renvoyé à la structure mesh
                Debug.Log("Vertex " + baseVertices[j] + " to : " + vertices[countVertices + j]);
                // The matrix has no translation, so MultiplyPoint on the normal only rotates it.
                normals[countVertices + j] = transform.MultiplyPoint(baseNormal);
                colors[countVertices + j] = color;
                // Each 0..1 base corner is scaled into the face's region then shifted by its
                // offset, so corner (1,1) lands at offset + scale.
                uvs[countVertices + j] = Vector2.Scale(baseUVs[j], uvScale) + uvOffset;
            }



            for (j = 0; j < 6; j++)
            {
                // Face-local indices become mesh indices; the third face written uses vertices 8
                // to 11.
                triangles[indexTriangle + j] = countVertices + baseTriangles[j];

            }

            countVertices += 4;
            indexTriangle += 6;

        }

        // Clearing first drops the old triangles, so a new vertex array of another size never
        // leaves indices pointing past its end; vertices are set before triangles for the same
        // reason.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.colors = colors;

        // Assigned only when it differs, so repeated rebuilds keep the existing assignment.
        if (filter.sharedMesh != mesh)
        {
            filter.sharedMesh = mesh;
        }
    }
}
