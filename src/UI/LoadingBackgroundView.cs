/*
 * Serializable inspector record pairing a text layer name with a sprite, exposed through read-only
 * properties.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvitix.Runtime.UI
{
    [Serializable]
    public class LoadingBackgroundView
    {
        [SerializeField, TextArea] private string _nameLayer;

        [SerializeField] private Sprite _sprite;

        public string GetNameLayer => _nameLayer;

        public Sprite GetSprite => _sprite;
    }
}
