// A stand-in for Unity's UI and event system, written from what src/ calls: a Graphic builds its
// quad and passes it through the BaseMeshEffects on its object; a tap reaches IPointerClickHandler.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public void AddVert(UIVertex vertex) => vertices.Add(vertex);
        public void AddTriangle(int a, int b, int c) => indices.AddRange(new[] { a, b, c });
        public void Clear() { vertices.Clear(); indices.Clear(); }

        /// <summary>One vertex per triangle corner.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(vertices[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (var v in stream)
            {
                indices.Add(vertices.Count);
                vertices.Add(v);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        /// <summary>Host: draws the element, a quad of its RectTransform's size, through the mesh effects on its object.</summary>
        public List<UIVertex> DrawMesh()
        {
            var size = ((RectTransform)transform).sizeDelta;
            float w = size.x / 2, h = size.y / 2;
            var vh = new VertexHelper();
            foreach (var corner in new[] { new Vector3(-w, -h), new Vector3(-w, h), new Vector3(w, h), new Vector3(w, -h) })
                vh.AddVert(new UIVertex { position = corner, color = color });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            foreach (var effect in gameObject.GetComponents<BaseMeshEffect>()) if (effect.enabled) effect.ModifyMesh(vh);
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            return stream;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only IsActive is checked here. Unity's Button also requires the button to be
            // interactable and the click to come from the left pointer button.
            if (IsActive()) onClick.Invoke();
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Holds the count and nothing more: unlike Unity's GridLayoutGroup, it positions no
        /// children.
        /// </summary>
        public int constraintCount;
    }
}
