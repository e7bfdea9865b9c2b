/*
 * Makes a scene object absorbable by balls. On Awake it reads its score from config, measures its
 * size and ensures it has a Rigidbody; Adsorb later strips its physics and animates it into a
 * ball's buildings parent. The object's name carries data: its first four characters key
 * ScoreConfig and its second character gives its mass.
 */
using UnityEngine;
using DG.Tweening;
public class Building : MonoBehaviour
{
    public int score = 1;
    public bool isAdsorb = false;
    public float size;

    BoxCollider collider;
    Rigidbody rigidbody;
    void Awake()
    {
        gameObject.tag = "Building";
        gameObject.layer = 8;
        
        // A name shorter than four characters makes Substring throw.
        string code = gameObject.name.Substring(0, 4);
        Set(code);

        collider = gameObject.GetComponent<BoxCollider>();
        // size is the larger of the collider's height and depth, with x ignored; a ball can absorb
        // the building when twice its scale reaches this.
        if(collider.size.y > collider.size.z)
        {
            size = collider.size.y;
        }
        else
        {
            size = collider.size.z;
        }

        AddRigidbodyComponent();
    }

    void Set(string key)
    {
        string[] array = ConfigMgr.ScoreConfig[key];
        if (array != null)
        {
            score = int.Parse(array[3]);
        }
    }

    void AddRigidbodyComponent()
    {
        if (UnityExtend.IsExistComponent(gameObject, "Rigidbody"))
        {
            rigidbody = gameObject.GetComponent<Rigidbody>();
        }
        else
        {
            rigidbody = gameObject.AddComponent<Rigidbody>();
        }
        string s = gameObject.name.Substring(1, 1);
        // The second name character must be a digit; e.g. a 3 there gives mass 3.
        rigidbody.mass = System.Convert.ToInt32(s);
        rigidbody.drag = 0.01f;
    }

    /// <summary>
    /// 关闭物体阴影
    /// </summary>
    public void CloseLight()
    {
        if (UnityExtend.IsExistComponent(gameObject, "MeshRenderer"))
        {
            gameObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        // Skinned renderers in children are only changed when the object has more than one child.
        if (transform.childCount > 1)
        {
            SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
    }

    public void Adsorb(Transform trParent)
    {
        Destroy(rigidbody);
        collider.enabled = false;
        isAdsorb = true;

        // A wrapper at the same pose lets the building keep its world pose when moved under
        // trParent and be animated as one piece.
        GameObject child = new GameObject(gameObject.name);
        child.transform.position = transform.position;
        child.transform.eulerAngles = transform.eulerAngles;
        transform.SetParent(child.transform);
        child.transform.SetParent(trParent);
        // Scaling the wrapper to one and then moving it to the parent's origin take 3 seconds
        // each, so the building is hidden about 6 seconds after absorption; meanwhile it sinks by
        // half its collider height inside the wrapper.
        child.transform.DOScale(Vector3.one, 3).OnComplete(() =>
        {
            child.transform.DOLocalMove(Vector3.zero, 3).OnComplete(()=> {
                gameObject.SetActive(false);
            });
            transform.DOLocalMove(-new Vector3(0, collider.size.y / 2, 0), 3);
        });
    }

    public void AwakeUpRigidbody()
    {
        // The downward push grows with the square of mass; mass 3 gives a force of 900.
        rigidbody.AddForce(Vector3.down *100* rigidbody.mass * rigidbody.mass);
    }
}
