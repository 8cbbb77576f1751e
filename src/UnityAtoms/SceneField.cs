/*
 * Serializable scene reference that stores an asset object along with its path and name strings.
 * It exposes the path and name read-only and converts implicitly to the path.
 */
using UnityEngine;

namespace UnityAtoms
{
    [System.Serializable]
    public class SceneField
    {
		[SerializeField]
		private Object _sceneAsset;

		[SerializeField]
        private string _scenePath = "";

        public string ScenePath
        {
            get
            {
                return _scenePath;
            }
        }

		[SerializeField]
        private string _sceneName = "";

        public string SceneName
        {
            get
            {
                return _sceneName;
            }
        }

        /// <summary>
        /// Lets a SceneField be used wherever a string is expected; converting a null SceneField
        /// throws NullReferenceException.
        /// </summary>
        public static implicit operator string(SceneField sceneField)
        {
            return sceneField.ScenePath;
        }
    }
}
