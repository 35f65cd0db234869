// Stand-ins for the Asset Store packages the scripts use: DOTween (DG.Tweening) and ShowDebug,
// which they only name; Exploder; PoolingSystem; BitBenderGames' MobileTouchCamera and
// TouchInputController; the ConsoliAds ad service; bl_Hud (a HUD indicator that is drawn).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    class DOTween { }
}

namespace ShowDebug
{
    class ShowDebug { }
}

namespace Exploder
{
    // Shattering stands in as deactivating each active "Exploder"-tagged object within Radius.
    public class ExploderObject : MonoBehaviour
    {
        public float Radius = 10f;

        public void ExplodeRadius()
        {
            foreach (var target in GameObject.FindGameObjectsWithTag("Exploder"))
                if (Vector3.Distance(target.transform.position, transform.position) <= Radius)
                    target.SetActive(false);
        }
    }

    public class ExploderSingleton : MonoBehaviour
    {
        public static ExploderObject ExploderInstance;

        void Awake()
        {
            ExploderInstance = GetComponent<ExploderObject>();
        }
    }
}

namespace Exploder.Utils
{
    public static class ExploderUtils
    {
        public static void SetActive(GameObject obj, bool status) => obj.SetActive(status);
        public static Vector3 GetCentroid(GameObject obj) => obj.transform.position;
    }
}

// Keeps copies of named prefabs and reuses the inactive ones.
public class PoolingSystem : MonoBehaviour
{
    public GameObject[] prefabs;
    readonly Dictionary<string, List<GameObject>> copies = new Dictionary<string, List<GameObject>>();

    public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation)
    {
        if (!copies.TryGetValue(itemName, out var list)) copies[itemName] = list = new List<GameObject>();
        list.RemoveAll(g => g == null);
        var item = list.FirstOrDefault(g => !g.activeSelf);
        if (item == null)
        {
            item = Instantiate(prefabs.First(p => p.name == itemName), position, rotation);
            list.Add(item);
        }
        item.transform.position = position;
        item.transform.rotation = rotation;
        item.SetActive(true);
        return item;
    }

    public static void DestroyAPS(GameObject obj) => obj.SetActive(false);
}

namespace BitBenderGames
{
    // While enabled, a one-finger drag moves its object over the ground.
    public class MobileTouchCamera : MonoBehaviour
    {
        public float unitsPerPixel = 0.05f;

        void Update()
        {
            if (Input.touchCount != 1) return;
            var delta = Input.GetTouch(0).deltaPosition;
            transform.position -= new Vector3(delta.x, 0, delta.y) * unitsPerPixel;
        }
    }

    public class TouchInputController : MonoBehaviour { }
}

// The ad service's stand-in: it prints the placement and shows nothing.
public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void ShowInterstitial(int placement) => Debug.Log("Ad placement " + placement + " (no ad shown)");
}

public class bl_Hud : MonoBehaviour { }
