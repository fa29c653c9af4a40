using UnityEngine;

namespace Utils
{
    /// <summary>
    /// 查找方法
    /// </summary>
    public class UtilsSearch
    {
        /// <summary>
        /// The nearest T on the object itself or on one of its parents; null when none has one.
        /// </summary>
        public static T FindInParents<T>(GameObject go) where T : Component
        {
            Transform tr = go.transform;
            while (tr != null)
            {
                T comp = tr.gameObject.GetComponent<T>();
                if (comp != null)
                    return comp;
                tr = tr.parent;
            }
            return null;
        }

        /// <summary>
        /// A descendant of parent with this name, searched depth first; null when there is none.
        /// </summary>
        public static Transform FindInChildName(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                    return child;
                Transform found = FindInChildName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
