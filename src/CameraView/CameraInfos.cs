/*
 * Serialized camera poses for one layer: the layer's name, plus one transform and field-of-view
 * entry for each screen index.
 */
using System;
using UnityEngine;

namespace Dalvitix.Runtime.CameraView
{
    [Serializable]
    public class CameraInfos
    {
        [SerializeField, TextArea] private string _nameLayer;
        [SerializeField] private TransformAndFieldOfView[] _transformsAndFieldOfView;

        public string GetNameLayer => _nameLayer;

        /// <summary>
        /// An index outside the array throws.
        /// </summary>
        public TransformAndFieldOfView GetTransformsAndFieldOfView(int indexTransform) => _transformsAndFieldOfView[indexTransform];
    }
}
