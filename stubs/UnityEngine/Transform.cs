// Stand-in for the Unity engine: Transform and RectTransform (local values kept relative to the parent). Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();
        internal Vector3 localPos, localScale = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 position { get => par is null ? localPos : par.TransformPoint(localPos); set => localPos = par is null ? value : par.InverseTransformPoint(value); }
        public Quaternion rotation { get => par is null ? localRot : par.rotation * localRot; set => localRot = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p) { var v = localRot * Vector3.Scale(localScale, p) + localPos; return par is null ? v : par.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(par is null)) p = par.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => par; set => SetParent(value, true); }
        public int childCount => kids.Count;
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.go.name == part)) is null) return null;
            return t;
        }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null ? par is null : ReferenceEquals(p, par)) return;
            Vector3 wp = position; Quaternion wr = rotation;
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
            // Only world position and rotation are kept; Unity's SetParent with worldPositionStays
            // also keeps the world scale.
            if (worldPositionStays) { position = wp; rotation = wr; }
            EngineLoop.Reparented(go);
        }

        internal void ReplaceWith(Transform t)
        {
            t.go = go; t.localPos = localPos; t.localRot = localRot; t.localScale = localScale; t.par = par; t.kids = kids;
            if (!(par is null)) par.kids[par.kids.IndexOf(this)] = t;
            foreach (var k in kids) k.par = t;
            go.comps[go.comps.IndexOf(this)] = t;
            go.tr = t;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
