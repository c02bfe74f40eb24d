using UnityEngine;

namespace RALNEZO
{
    public class EntityData
    {
        /// <summary>
        /// Id of an entity view.
        /// </summary>
        public virtual string ViewId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Optional. Used to create an entity view.
        /// </summary>
        public virtual string ViewResourcePath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Entity's view.
        /// </summary>
        public EntityView View { get; private set; }

        /// <summary>
        /// Returns true if view is not null.
        /// </summary>
        public bool HasView { get { return View != null; } }

        /// <summary>
        /// This function is called when need to create an entity view.
        /// </summary>
        public virtual EntityView CreateView()
        {
            // GetView can return null when ViewId is empty, and BindData would then fail;
            // subclasses must supply a ViewId or override GetView.
            View = GetView();
            View.BindData(this);
            return View;
        }

        /// <summary>
        /// This function is called when need to dispose an entity view.
        /// </summary>
        public virtual void DestroyView()
        {
            View.Destroy();
            View = null;
        }

        protected virtual EntityView GetView()
        {
            // Override to build the view some other way; the default loads by resource path and
            // id.
            return InstantiateView(ViewResourcePath, ViewId);
        }

        protected EntityView InstantiateView(string path, string viewId)
        {
            if (string.IsNullOrEmpty(viewId))
            {
                Debug.LogWarning("View id is empty!");
                return null;
            }

            // An empty path is passed through as is; only the id is required.
            return PrefabFactory.InstantiateView(path, viewId);
        }
    }

}
