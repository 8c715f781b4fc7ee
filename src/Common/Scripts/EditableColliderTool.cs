/*
 * Stores an editable list of points and a closed-shape flag; the MeshCollider-backed subclass adds
 * a triangle-reversal flag and a height, and points are edited by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Scripts
{
    [RequireComponent(typeof(MeshCollider))]
    public sealed class EditableColliderTool : EditableShape
    {
        [SerializeField] public bool reverseTriangles;
        [SerializeField] public float height = 2;
    }

    public abstract class EditableShape : MonoBehaviour
    {
        [SerializeField] public bool isClosedShape = true;
        [HideInInspector] public List<Vector3> points = new();

        public void AddPoint(Vector3 position) => points.Add(position);
        public void InsertPoint(int index, Vector3 position) => points.Insert(index, position);
        /// <summary>
        /// RemoveAt throws when selected is outside 0..Count-1, while InsertPoint also accepts
        /// index equal to Count and appends.
        /// </summary>
        public void RemovePoint(int selected) => points.RemoveAt(selected);
    }
}
