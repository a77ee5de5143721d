/*
 * Serializable inspector record pairing a text label with textures looked up by position; an index
 * outside the array throws IndexOutOfRangeException.
 */
using System;
using UnityEngine;

namespace Dalvitix.Runtime.Materials
{
    [Serializable]
    public class MaterialsView
    {
        [SerializeField, TextArea] private string _nameLayer;

        [SerializeField] private Texture[] _materialsEnvironment;

        public Texture GetMaterialEnvironment(int indexMaterial)
        {
            return _materialsEnvironment[indexMaterial];
        }
        public string GetNameLayer => _nameLayer;
    }
}
