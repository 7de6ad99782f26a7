/*
 * A UI line through Positions (points in the element's local space) with the given Thickness and
 * colour. SetAllDirty rebuilds the line's quads: one per segment, Thickness wide, across the
 * segment's direction (no pixels are drawn here).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Util
{
    public class LineGraphic : MaskableGraphic
    {
        public List<Vector2> Positions = new List<Vector2>();
        public float Thickness = 2f;

        private List<Vector2> m_Vertices = new List<Vector2>();

        public List<Vector2> Vertices
        {
            get { return m_Vertices; }
        }

        public void SetAllDirty()
        {
            m_Vertices.Clear();
            for (int i = 1; i < Positions.Count; i++)
            {
                Vector2 a = Positions[i - 1];
                Vector2 b = Positions[i];
                Vector2 dir = (b - a).normalized;
                Vector2 side = new Vector2(-dir.y, dir.x) * (Thickness * 0.5f);
                m_Vertices.Add(a - side);
                m_Vertices.Add(a + side);
                m_Vertices.Add(b + side);
                m_Vertices.Add(b - side);
            }
        }
    }
}
