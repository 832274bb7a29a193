/*
 * Builds an isometric grid of diamond tiles as one combined mesh, and fades the renderer's
 * material alpha in or out. CreateMeshes places mapW × mapH copies of a four-vertex diamond at
 * offsets from Tile2Pos and merges them into the MeshFilter's mesh. Fade sets a state, and Update
 * advances it each frame, writing alpha through SetColor until it clamps and the state returns to
 * NORMAL.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class TileMesh : MonoBehaviour
{
    enum STATE
    {
        NORMAL = 0,
        FADE_IN = 1,
        FADE_OUT = 2,
    };

    private Color m_color;
    private Material m_material;

    private float m_tileW;
    private float m_tileH;

    private STATE m_state = STATE.NORMAL;
    public static float s_fade_total_time = 0.5f;
    private float m_fade_time = 0;


    // Use this for initialization
    void Start ()
    {
    }

    void SetColor(Color color)
    {
        m_color = color;
        if (m_material)
        {
            m_material.SetColor("_Color", m_color);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_state == STATE.FADE_IN)
        {
            // Alpha is computed before the time advances, so the first frame after Fade shows 0.
            // With a 0.5 s total and 0.1 s frames, alpha runs 0, 0.2 and so on up to 1.0. The fade
            // ends one frame later, when the ratio passes 1 and is clamped back to 1.
            m_color.a = m_fade_time / s_fade_total_time;
            if (m_color.a > 1.0f)
            {
                m_color.a = 1.0f;
                m_state = STATE.NORMAL;
            }

            m_fade_time += Time.deltaTime;
            SetColor(m_color);
        }
        else if (m_state == STATE.FADE_OUT)
        {
            m_color.a = 1 - m_fade_time / s_fade_total_time;
            if (m_color.a < 0)
            {
                m_color.a = 0;
                m_state = STATE.NORMAL;
            }

            m_fade_time += Time.deltaTime;
            SetColor(m_color);
        }
    }

    public void Fade(bool fadeIn)
    {
        m_fade_time = 0;
        // The material and its colour are fetched only on the first Fade, and later calls reuse
        // them.
        if (m_material == null)
        {
            m_material = transform.GetComponent<MeshRenderer>().material;
            m_color = m_material.color;
        }

        if (fadeIn)
        {
            m_state = STATE.FADE_IN;
        }
        else
        {
            m_state = STATE.FADE_OUT;
        }
    }

    /// <summary>
    /// Each grid step in x moves half a tile right and down, and each step in y moves half a tile
    /// right and up. With the defaults, tile (1,0) lands at (0.49, -0.38) and tile (1,1) at (0.98,
    /// 0).
    /// </summary>
    void Tile2Pos(ref float x, ref float y)
    {
        float px = x;
        float py = y;

        x = (px + py) * m_tileW / 2;
        y = (py - px) * m_tileH / 2;
    }

    public void CreateMeshes(int mapW = 42, int mapH = 36, float tileW = 0.98f, float tileH = 0.76f)
    {
        m_tileW = tileW;
        m_tileH = tileH;

        Mesh metric = new Mesh();
        metric.Clear();
        metric.vertices = new[]
        {
            new Vector3(0, tileH/2, 0),
            new Vector3(tileW/2, tileH, 0),
            new Vector3(tileW, tileH/2, 0),
            new Vector3(tileW/2, 0, 0)
        };
        metric.uv = new[]
        {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 1)
        };

        metric.triangles = new[] {0, 1, 2, 2, 3, 0};

        // There is one CombineInstance per tile in row-major order, with index i*mapW + j. The
        // 42×36 default gives 1512 tiles and 6048 vertices.
        CombineInstance[] combine = new CombineInstance[mapW * mapH];

        for (int i = 0; i < mapH; i++)
        {
            for (int j = 0; j < mapW; j++)
            {
                float x = j;
                float y = i;
                Tile2Pos(ref x, ref y);

                int index = i * mapW + j;

                combine[index].mesh = metric;
                combine[index].transform = Matrix4x4.Translate(new Vector3(x, y, 0));
            }
        }

        // A fresh mesh replaces whatever the filter held, and the grid then draws as one mesh. The
        // replaced mesh and the template are destroyed, so rebuilds do not pile up meshes.
        Destroy(transform.GetComponent<MeshFilter>().mesh);
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        Destroy(metric);
    }
}
