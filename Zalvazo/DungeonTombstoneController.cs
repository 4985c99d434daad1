/*
 * Spawns tombstone models for dead creatures under one shared parent object. Start creates that
 * parent under this object and stores it in a static field read by the static CreateTombstone, so
 * a tombstone created before Start has run gets a null parent and sits at the scene root.
 */
using UnityEngine;

public class DungeonTombstoneController : MonoBehaviour {

    private static Transform m_tombstoneParent;

    void Start() {
        GameObject tombstoneParentObj =  new GameObject("Tombstones");
        tombstoneParentObj.transform.parent = transform;
        tombstoneParentObj.transform.localPosition = Vector3.zero;
        m_tombstoneParent = tombstoneParentObj.transform;
    }

    public static void CreateTombstone(Creature creature) {
        if (GameManager.Layout == null) {
            // This really should never happen, but can apparently when running unit tests.
            return;
        }
        // A null result means the grid added no tombstone, and nothing is spawned.
        Tombstone tombstone = GameManager.Layout.TombstoneGrid.TryAddTombstone(creature.Position);
        if (tombstone != null) {
            GameObject newTombstoneMesh = Object.Instantiate(Resources.Load("Buildings/tombstone")) as GameObject;
            newTombstoneMesh.transform.parent = m_tombstoneParent;
            // Grid positions are divided by 100 to get world units; e.g. (250, 0, 300) becomes
            // (2.5, 0, 3).
            newTombstoneMesh.transform.position = new Vector3(tombstone.Position.x, tombstone.Position.y, tombstone.Position.z) / 100f;
            // Random jitter to make it not be in center of tile.
            newTombstoneMesh.transform.position += new Vector3(Random.Range(-0.1f, 0.1f), 0, Random.Range(-0.1f, 0.1f));

            if (!DKQuality.s_useHalfSizedTextures)
                BundleManager.ReplaceTexturesInPrefab(newTombstoneMesh);

            TombstoneController tombstoneController = newTombstoneMesh.GetComponent<TombstoneController>();
            // Adds the controller when the prefab lacks one, so every spawned tombstone is linked
            // to its record.
            if (tombstoneController == null) {
                tombstoneController = newTombstoneMesh.AddComponent<TombstoneController>();
            }
            tombstoneController.Tombstone = tombstone;
        }
    }

}
