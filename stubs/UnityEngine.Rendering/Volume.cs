// Stand-in for UnityEngine.Rendering.Volume, VolumeProfile, VolumeComponent and VolumeParameter<T>
// (the render pipeline's post-process volumes): a volume's profile holds its components, whose
// parameters keep the values callers set. Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        private VolumeProfile m_Profile = new VolumeProfile();

        public VolumeProfile profile
        {
            get { return m_Profile; }
        }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        // The first component of the type, if the profile holds one.
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c is T found)
                {
                    component = found;
                    return true;
                }
            }
            component = null;
            return false;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    [Serializable]
    public class VolumeParameter<T>
    {
        public T value;

        public VolumeParameter(T value)
        {
            this.value = value;
        }
    }
}
