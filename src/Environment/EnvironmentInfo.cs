/*
 * Serialized asset bundle names for one layer, by screen index; LayersController finds the entry
 * by comparing names.
 */
using System;
using UnityEngine;

namespace Dalvitix.Runtime.Environment
{
    [Serializable]
    public class EnvironmentInfo
    {
        [SerializeField, TextArea] private string _nameLayer;
        [SerializeField] private NameEnvironment[] _nameEnvironment;

        public NameEnvironment GetNameEnvironment(int indexEnvironment) => _nameEnvironment[indexEnvironment];
        public string GetNameLayer => _nameLayer;
    }
}
