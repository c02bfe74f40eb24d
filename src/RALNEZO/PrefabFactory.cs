using UnityEngine;

namespace RALNEZO
{
    public static class PrefabFactory
    {
        /// <summary>
        /// Loads the prefab viewId from the Resources folder path and returns the EntityView of a
        /// new instance, or null when there is no such prefab.
        /// </summary>
        public static EntityView InstantiateView(string path, string viewId)
        {
            string fullPath = string.IsNullOrEmpty(path) ? viewId : path + "/" + viewId;
            GameObject prefab = Resources.Load<GameObject>(fullPath);
            if (prefab == null)
            {
                Debug.LogError("Prefab not found: " + fullPath);
                return null;
            }

            GameObject instance = Object.Instantiate(prefab);
            return instance.GetComponent<EntityView>();
        }
    }
}
