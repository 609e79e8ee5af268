/*
 * Recolours chosen materials on the parent object's renderers through two colour ramps over
 * LifeTime, then removes this object. Start hands each Targets entry the parent transform. The
 * entry collects its renderers and gives every material whose name equals MatName the ShaderName
 * shader and StartColor. Each frame, Update picks a phase and a 0–1 rate, and every entry applies
 * the lerped colour: StartColor to TopColor first, then TopColor to EndColor.
 */
using UnityEngine;

public class BossEffectDeadColorChanger : MonoBehaviour
{
    [System.Serializable]
    public class ChangeTarget_t
    {
        public enum PhaseType
        {
            PhaseToTop,
            PhaseToEnd,
        };
        public string MatName;
        public string ColorNameGet;
        public string ColorNameSet;
        public Color StartColor;
        public Color TopColor;
        public Color EndColor;

        Renderer[] mRenderers = null;
        
        public void Setup(Transform iTrans, string iShaderName, Texture iTex)
        {
            mRenderers = iTrans.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in mRenderers)
            {
                foreach (Material m in r.materials)
                {
                    // Materials with other names keep their shader and colour.
                    if (!m.name.Equals(MatName))
                    {
                        continue;
                    }
                    // This only logs; the shader swap and SetColor below still run.
                    if (!m.HasProperty(ColorNameGet))
                    {
                        Debug.Log(ColorNameGet + " is Notfound ! " + m.name);
                    }
                    m.shader = Shader.Find(iShaderName);
                    m.SetColor(ColorNameSet, StartColor);
                }
            }
        }
        /// <summary>
        /// iT runs from 0 to 1 within the phase; mRenderers comes from Setup, so Setup must run
        /// first.
        /// </summary>
        public void Update(ChangeTarget_t.PhaseType iType, float iT)
        {
            Color col;
            if(iType == ChangeTarget_t.PhaseType.PhaseToTop)
            {
                col = Color.Lerp(StartColor, TopColor, iT);
            }
            else
            {
                col = Color.Lerp(TopColor, EndColor, iT);
            }
            foreach(Renderer r in mRenderers)
            {
                foreach (Material m in r.materials)
                {
                    if (!m.name.Equals(MatName))
                    {
                        continue;
                    }
                    if (!m.HasProperty(ColorNameSet))
                    {
                        Debug.Log(ColorNameSet + " is Notfound ! " + m.name);
                    }
                    m.SetColor(ColorNameSet, col);
                }
            }
        }
    }
    public ChangeTarget_t[] Targets;

    public string ShaderName = "Particles/Alpha Blended";
    public Texture Tex;

    public string ColorName = "_Color";
    public Color StartColor;
    public float TopTimeRate = 0.5f;
    public float LifeTime = 1.5f;

    float mElapsed = 0;

    // Use this for initialization
    void Start()
    {
        mElapsed = 0;
        foreach (ChangeTarget_t ct in Targets)
        {
            ct.Setup(transform.parent, ShaderName, Tex);
        }
    }

    // Update is called once per frame
    void Update()
    {
        mElapsed += Time.deltaTime;
        float rate;
        // Switch point between the phases in seconds: LifeTime 1.5 and TopTimeRate 0.5 give 0.75.
        float top = (LifeTime * TopTimeRate);
        ChangeTarget_t.PhaseType type = ChangeTarget_t.PhaseType.PhaseToTop;
        if (mElapsed < top)
        {
            rate = Mathf.Min(mElapsed / top, 1);
        }
        else
        {
            type = ChangeTarget_t.PhaseType.PhaseToEnd;
            // Time since the switch divided by the second phase's length: at 1.0 s with the
            // defaults, (1.0-0.75)/0.75 is about 0.33, and Min holds the rate at 1 once LifeTime
            // has passed.
            rate = Mathf.Min((mElapsed - top) / (LifeTime - top), 1);
        }
        foreach (ChangeTarget_t ct in Targets)
        {
            ct.Update(type, rate);
        }
        // The final frame still applies rate 1, so EndColor is set before the object is destroyed.
        if(mElapsed < LifeTime)
        {
            return;
        }
        Destroy(gameObject);
    }
}
