/*
 * Computes each object's cached corner vertices for a baked clip when state caching is on. The
 * state's 2x2 transform is applied together with a translation made of the pixel position in
 * units, the object offset and the pivot offset. With caching off, the vertices are set to null.
 */
using System.Collections.Generic;
using UnityEngine;
using GAFInternal.Objects;
using GAF.Objects;
using GAFInternal.Data;
using GAFInternal.Core;
using GAF.Assets;

namespace GAF.Core
{
    [RequireComponent(typeof(GAFBakedObjectsManager))]
    [AddComponentMenu("GAF/GAFBakedMovieClip")]
    [ExecuteInEditMode]
    public class GAFBakedMovieClip : GAFMovieClipInternal<GAFBakedObjectsManager>
    {
        protected override void setState(ref GAFObjectStateData _State, Dictionary<uint, IGAFObject> _Objects)
        {
            if(settings.cacheStates)
            {
                // Sized for four corners, so initialVertices must hold no more than four points.
                _State.vertices = new Vector3[4];
                // Dividing by pixelsPerUnit / scale converts pixels to units. Example: 100 ppu at
                // scale 1 turns an x of 200 pixels into 2 units.
                float scaledPixelsPerUnit = settings.pixelsPerUnit / settings.scale;
                Matrix4x4 m = Matrix4x4.identity;
                IGAFObjectImpl objectImpl = _Objects[_State.id].impl;
                // Columns hold (a, b) and (c, d), so x' = a*x + c*y and y' = b*x + d*y; with a=d=1
                // and b=c=0 the corners keep their shape.
                m[0, 0] = _State.a;
                m[0, 1] = _State.c;
                m[1, 0] = _State.b;
                m[1, 1] = _State.d;
                m[0, 3] = _State.localPosition.x / scaledPixelsPerUnit + objectImpl.serializedProperties.offset.x + settings.pivotOffset.x;
                // Y is negated to flip the source's y direction. Example: y = 200 at 100 pixels
                // per unit and scale 1 gives -2 before the offsets.
                m[1, 3] = -_State.localPosition.y / scaledPixelsPerUnit + objectImpl.serializedProperties.offset.y + settings.pivotOffset.y;
                m[2, 3] = 0.0f;

                for (int vertexIndex = 0; vertexIndex < objectImpl.initialVertices.Length; ++vertexIndex)
                {
                    _State.vertices[vertexIndex] = m.MultiplyPoint3x4(objectImpl.initialVertices[vertexIndex]);
                }
            }
            else
            {
                // Drops any vertices cached earlier for this state.
                _State.vertices = null;
            }
        }
    }
}
