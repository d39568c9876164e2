/*
 * Creates the persistent object once per run. The first instance to wake clones either the given
 * transform's object or the Persistents resource prefab. It names the clone after the current
 * scene and marks it to survive scene loads. Every instance then removes only its own component.
 */
using UnityEngine;

public class SpawnPersistents : MonoBehaviour {

    static bool spawned = false;
    public Transform optionalTrans;

    void Awake()
    {
        if (spawned == true)
        {
            // Destroy(this) removes only the component, so the object it sits on stays in the
            // scene.
            Destroy(this);
            return;
        }

        spawned = true;


        GameObject persistent;

        if (optionalTrans != null)
        {
            persistent = optionalTrans.gameObject;
        }
        else
        {
            persistent = (GameObject)Resources.Load("Persistents", typeof(GameObject));
        }

        GameObject persistentInstance = (GameObject)Instantiate(persistent);

        persistentInstance.name = "Persistents" + Application.loadedLevelName;
        // The clone survives scene changes, while the static flag stops later scenes from making
        // another.
        DontDestroyOnLoad(persistentInstance);
        Destroy(this);
    }
}
