using Model;
using UnityEngine;

namespace Config
{
    /// <summary>
    /// This is Config.DirectionalLightRotationAxis, a separate type from
    /// Model.DirectionalLightRotationAxis.
    /// </summary>
    public enum DirectionalLightRotationAxis
    {
        X,
        Y,
        Z,
    }
}
