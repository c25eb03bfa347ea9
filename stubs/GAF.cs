// Plain stand-in for the GAF animation runtime (not the real one). A clip's asset holds its
// objects and the object states of each frame; gotoAndPlay hands that frame's states to setState.
using System.Collections.Generic;
using UnityEngine;
using GAFInternal.Assets;
using GAFInternal.Data;
using GAFInternal.Objects;

namespace GAFInternal.Core
{
    public class GAFAnimationPlayerSettings
    {
        public bool cacheStates;
        public float pixelsPerUnit;
        public float scale;
        public Vector2 pivotOffset;
    }

    public class GAFMovieClipInternal<T> : MonoBehaviour where T : Component
    {
        public GAFAnimationPlayerSettings settings = new GAFAnimationPlayerSettings();
        public GAFAnimationAssetInternal asset = new GAFAnimationAssetInternal();

        /// <summary>
        /// Only applies the stored states of that one frame and returns, doing nothing if the frame
        /// has no entry. Nothing advances past it here, unlike the GAF runtime, where playback
        /// continues from the frame.
        /// </summary>
        public void gotoAndPlay(uint frame)
        {
            GAFObjectStateData[] states;
            if (asset.frames.TryGetValue(frame, out states))
            {
                for (int i = 0; i < states.Length; ++i)
                {
                    setState(ref states[i], asset.objects);
                }
            }
        }

        protected virtual void setState(ref GAFObjectStateData _State, Dictionary<uint, IGAFObject> _Objects)
        {
        }
    }
}

namespace GAFInternal.Data
{
    public class GAFObjectStateData
    {
        public uint id;
        public float a, b, c, d;
        public Vector2 localPosition;
        public Vector3[] vertices;
    }
}

namespace GAFInternal.Objects
{
    public interface IGAFObject
    {
        IGAFObjectImpl impl { get; }
    }

    public interface IGAFObjectImpl
    {
        Vector3[] initialVertices { get; }
        GAFObjectSerializedProperties serializedProperties { get; }
    }

    public class GAFObjectSerializedProperties
    {
        public Vector2 offset;
    }

    public class GAFObject : IGAFObject, IGAFObjectImpl
    {
        public IGAFObjectImpl impl { get { return this; } }
        public Vector3[] initialVertices { get; set; }
        public GAFObjectSerializedProperties serializedProperties { get; } = new GAFObjectSerializedProperties();
    }
}

namespace GAFInternal.Assets
{
    public class GAFAnimationAssetInternal
    {
        // Keyed by object id, and by frame number.
        public Dictionary<uint, IGAFObject> objects = new Dictionary<uint, IGAFObject>();
        public Dictionary<uint, GAFObjectStateData[]> frames = new Dictionary<uint, GAFObjectStateData[]>();
    }

    public class GAFTexturesResourceInternal
    {
    }
}

namespace GAF.Objects
{
    public class GAFObjectsManager : MonoBehaviour
    {
    }

    public class GAFBakedObjectsManager : MonoBehaviour
    {
    }
}
