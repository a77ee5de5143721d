/*
 * For one screen, holds the normal and zoomed camera targets: a transform whose rotation is
 * tweened to, and a field of view for each.
 */
using System;
using UnityEngine;

namespace Dalvitix.Runtime.CameraView
{
    [Serializable]
    public class TransformAndFieldOfView
    {
        [SerializeField] private Transform _transform;
        [SerializeField] private Transform _zoomTransform;
        [SerializeField] private float _fieldOfView;
        [SerializeField] private float _zoomFieldOfView;

        public Transform GetTransform => _transform;
        public Transform GetZoomTransform => _zoomTransform;
        public float GetFieldOfView => _fieldOfView;
        public float GetZoomFieldOfView => _zoomFieldOfView;
    }
}
