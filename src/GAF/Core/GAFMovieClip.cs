/*
 * Caches each object's corner vertices for a runtime clip when state caching is on. Only the
 * state's 2x2 linear transform is applied, with no translation. With caching off, the vertices are
 * set to null.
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
    [RequireComponent(typeof(GAFObjectsManager))]
    [AddComponentMenu("GAF/GAFMovieClip")]
    [ExecuteInEditMode]
    public class GAFMovieClip : GAFMovieClipInternal<GAFObjectsManager>
    {       
        protected override void setState(ref GAFObjectStateData _State, Dictionary<uint, IGAFObject> _Objects)
        {
            if(settings.cacheStates)
            {
                _State.vertices = new Vector3[4];
                // Translation stays zero, so cached vertices carry rotation, scale and skew but no
                // position.
                Matrix4x4 m = Matrix4x4.identity;
                IGAFObjectImpl objectImpl = _Objects[_State.id].impl;
                m[0, 0] = _State.a;
                m[0, 1] = _State.c;
                m[1, 0] = _State.b;
                m[1, 1] = _State.d;

                // vertices holds four entries, so initialVertices must not be longer.
                for (int vertexIndex = 0; vertexIndex < objectImpl.initialVertices.Length; ++vertexIndex)
                {
                    _State.vertices[vertexIndex] = m.MultiplyPoint3x4(objectImpl.initialVertices[vertexIndex]);
                }
            }
            else
            {
                _State.vertices = null;
            }
        }
    }
}
