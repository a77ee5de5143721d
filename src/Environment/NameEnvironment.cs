/*
 * Holds one asset bundle name, which also serves as the name of the cubemap asset loaded from it.
 */
using System;
using UnityEngine;

namespace Dalvitix.Runtime.Environment
{
    [Serializable]
    public class NameEnvironment
    {
        [SerializeField] private string _nameEnviroment;

        public string GetNameEnviroment => _nameEnviroment;
    }
}
