/*
 * Declares two serializable public asset classes that add nothing to their internal GAF base
 * types.
 */
using System;
using UnityEngine;
using GAF.Assets;
using GAF.Objects;
using GAFInternal.Assets;

namespace GAF.Assets
{
    [System.Serializable]
    public class GAFAnimationAsset : GAFAnimationAssetInternal { }

    [System.Serializable]
    public class GAFTexturesResource : GAFTexturesResourceInternal { }
}
