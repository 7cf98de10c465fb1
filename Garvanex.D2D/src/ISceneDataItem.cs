/*
 * A cloneable item backed by scene data that computes a drawable ISceneItem for a render time,
 * hit-tests points and rescales itself between old and new scene bounds.
 */
using System;
using System.Windows;

namespace Garvanex.D2D
{
    public interface ISceneDataItem : ICloneable
    {
        ISceneData SceneData { get; set; }
        ItemStatuses Status { get; }

        ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);
        bool HitTest(ISceneData sceneData, Point point);
        void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds);

        bool IsVisible { get; set; }
    }
}
