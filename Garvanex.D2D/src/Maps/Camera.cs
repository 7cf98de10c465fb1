/*
 * Models a camera placed on the map. Its position comes from the icon item, and its radius vector
 * sets two things: the vector's direction gives the facing Angle, and its length gives the reach
 * of a view sector ViewAngle degrees wide. The RadiusVector setter is the one path that updates
 * Angle and _radius together, and handle drags, bounds rescaling and loading UI data all go
 * through it. CalculateHandles places three drag handles on the sector, GetHandleTypeByPoint
 * hit-tests them, and SetHandleLocation turns a drag back into a new radius vector or view angle.
 * The UI data overrides save the vector relative to the scene size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.MathUtils;
using MathUtils = Garvanex.Infrastructure.MathUtils;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using SharpDX.Direct2D1;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Vector = System.Windows.Vector;
using Matrix = System.Windows.Media.Matrix;

namespace Garvanex.D2D.Maps
{
	public class Camera : MapIconUiDataItem<CameraUiData>, ISceneItem
	{
		/// <summary>
		/// Length of the radius vector, kept in step with it by the RadiusVector setter and copied
		/// by the copy constructor.
		/// </summary>
		protected double _radius;
		/// <summary>
		/// Backing field of RadiusVector. Writing it directly would skip the CheckRadiusVector hook
		/// and leave Angle and _radius stale, so outside the copy constructor only the setter
		/// writes it.
		/// </summary>
		private Vector _radiusVector;

		/// <summary>
		/// Cameras are selectable, show a title and rotate their icon by default; ReadUiData can
		/// later turn rotation off.
		/// </summary>
		public Camera()
		{
			IsSelectable = true;
			IsTitleVisible = true;
			IsIconRotatable = true;
			DefaultIconId = ImageHelpers.GetId(ImageType.CameraRotated);
		}

		/// <summary>
		/// Copies camera state field by field, including the derived Angle and _radius, so the copy
		/// needs no recomputation through the setter.
		/// </summary>
		public Camera(Camera other) : base(other)
		{
			_radiusVector = other._radiusVector;
			Angle = other.Angle;
			_radius = other._radius;
			ViewAngle = other.ViewAngle;
			IsSectorVisible = other.IsSectorVisible;
			IsIconRotatable = other.IsIconRotatable;
			SectorColor = other.SectorColor;
			UseIndicatorColor = other.UseIndicatorColor;
		}

		/// <summary>
		/// Facing direction in degrees, derived from RadiusVector; code outside this class and its
		/// subclasses cannot set it.
		/// </summary>
		public double Angle { get; protected set; }

		public bool IsIconRotatable { get; set; }

		public bool IsLocationTrackable { get; set; }

		public bool IsSectorVisible { get; set; }

		public bool UseIndicatorColor { get; set; }

		public Color4? SectorColor { get; set; }

		public Vector RadiusVector
		{
			get { return _radiusVector; }
			set
			{
				// Lets a derived class adjust the vector before it is stored; the base hook leaves
				// it unchanged.
				CheckRadiusVector(ref value);
				_radiusVector = value;
				// Atan2 measures from the +X axis, and adding 90 makes Angle 90 when the vector
				// points along +X. The renderers subtract 90 again before rotating. The result is
				// narrowed to float before being stored.
				Angle = (float) MathUtils.Trigonometry.ConvertoToDegree(Math.Atan2(_radiusVector.Y, _radiusVector.X)) + 90;
				_radius = _radiusVector.Length;
			}
		}

		/// <summary>
		/// Width of the view sector in degrees; the sector is centred on Angle, with ViewAngle/2 on
		/// each side.
		/// </summary>
		public double ViewAngle { get; set; }

		/// <summary>
		/// Cameras take part in the sector, item, handle and text layers; the cast throws
		/// InvalidCastException if the layer is not a MapLayer.
		/// </summary>
		public bool IsDrawableOnLayer(ILayer layer)
		{
			var enumLayer = (MapLayer) layer;
			switch (enumLayer.LayerType)
			{
				case MapLayer.MapLayerType.Sectors:
				case MapLayer.MapLayerType.Items:
				case MapLayer.MapLayerType.Handles:
				case MapLayer.MapLayerType.Text:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Calculates camera's handles positions.
		/// </summary>
		/// <param name="sceneData">SceneData with information about scene</param>
		/// <param name="item">Camera</param>
		/// <returns>Handle Type, Handle Point pairs.</returns>
		public static IDictionary<HandleType, Point> CalculateHandles(IScene sceneData, Camera item)
		{
			// Handles sit 12 screen pixels beyond the sector arc. Dividing by the zoom factor M11
			// turns pixels into scene units, so at M11 = 2 the offset is 6 units. All points are
			// first laid out with the sector's start edge on the +X axis.
			var radiusPoint = new Point(item.RadiusVector.Length + 12.0/sceneData.Matrix.M11, 0);
			var viewAnglePoint1 = new Point(item.RadiusVector.Length, 0);
			var firstViewAngleMatrix = Matrix.Identity;
			// The second edge handle is the outer point rotated by the full view angle.
			firstViewAngleMatrix.Rotate(item.ViewAngle);
			var viewAnglePoint2 = firstViewAngleMatrix.Transform(radiusPoint);

			var secondViewAngleMatrix = Matrix.Identity;
			// The radius handle sits on the arc itself, halfway between the two edges.
			secondViewAngleMatrix.Rotate(item.ViewAngle/2);
			var radiusAnglePoint = secondViewAngleMatrix.Transform(viewAnglePoint1);

			var angleMatrix = Matrix.Identity;
			// Rotates the local layout so the sector is centred on Angle, minus 90 to undo the
			// Atan2 offset. The translation then moves it to the camera centre; WPF matrices
			// multiply row vectors, so the rotation applies first.
			angleMatrix.Rotate(item.Angle - 90 - item.ViewAngle/2);

			var translateMatrix = Matrix.Identity;
			translateMatrix.Translate(item.Center.X, item.Center.Y);

			var transformMatrix = Matrix.Multiply(angleMatrix, translateMatrix);

			radiusAnglePoint = transformMatrix.Transform(radiusAnglePoint);
			// The ViewAngle1 handle takes the outer point radiusPoint, not the on-arc point, and
			// reuses the variable viewAnglePoint1.
			viewAnglePoint1 = transformMatrix.Transform(radiusPoint);
			viewAnglePoint2 = transformMatrix.Transform(viewAnglePoint2);
			return new Dictionary<HandleType, Point>
				       {
					       {HandleType.RadiusAngle, radiusAnglePoint},
					       {HandleType.ViewAngle1, viewAnglePoint1},
					       {HandleType.ViewAngle2, viewAnglePoint2}
				       };
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new Camera(this);
		}

		public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
		{
			// Handles are hit-tested only while the camera is active or selected.
			if (!Status.HasAnyFlag(ItemStatuses.Active | ItemStatuses.Selected))
			{
				return HandleType.None;
			}

			foreach (var handle in CalculateHandles(sceneData, this))
			{
				// Each handle is hit as a circle of 5 device-independent pixels, converted to
				// scene units like the 12-pixel offset. The first handle whose circle contains the
				// point is returned.
				var circle = new Circle(
					handle.Value,
					5*sceneData.DpiScale.Scale/sceneData.Matrix.M11
				);
				if (circle.ContainsPoint(point))
				{
					return handle.Key;
				}
			}
			return HandleType.None;
		}

		public override void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds)
		{
			base.RecalculateBounds(oldSceneBounds, newSceneBounds);
			// Scales the vector by how much the scene bounds grew on each axis: old width 100, new
			// width 200 and X = 10 give X = 20. The old width and height must be non-zero,
			// otherwise the division yields infinity or NaN. Assigning through the setter
			// recomputes Angle and the radius.
			double newX = RadiusVector.X*newSceneBounds.Width/oldSceneBounds.Width;
			double newY = RadiusVector.Y*newSceneBounds.Height/oldSceneBounds.Height;
			RadiusVector = new Vector(newX, newY);
		}

		public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
		{
			if (handleType == HandleType.RadiusAngle)
			{
				// Clamping keeps the end of the radius inside the scene, so the stored vector can
				// be shorter than the drag.
				point = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
				RadiusVector = point - Center;
				return;
			}
			if (handleType == HandleType.ViewAngle1)
			{
				var vector = point - Center;
				double baseAngle = Helpers.NormalizeAngleDegree(Angle);
				// Measures the pointer direction with the same Atan2-plus-90 convention as Angle,
				// so delta is the pointer's turn away from the facing direction.
				double currentAngle = Helpers.NormalizeAngleDegree(MathUtils.Trigonometry.ConvertoToDegree(Math.Atan2(vector.Y, vector.X)) + 90);
				double delta = Helpers.NormalizeAngleDegree(currentAngle - baseAngle);

				// The first edge handle lies before Angle. When delta is in (180, 360] the view
				// angle becomes twice the pointer's distance back from Angle, which keeps the
				// sector symmetric. When delta is in (90, 180] the sector opens to the full
				// circle, and any other delta collapses it to 0.
				if (delta > 90 && delta <= 180)
				{
					ViewAngle = 360;
					return;
				}
				if (delta > 180 && delta <= 360)
				{
					ViewAngle = Helpers.NormalizeAngleDegree((baseAngle - currentAngle)*2);
					return;
				}
				ViewAngle = 0;
				return;
			}

			if (handleType == HandleType.ViewAngle2)
			{
				var vector = point - Center;
				double baseAngle = Helpers.NormalizeAngleDegree(Angle);
				double currentAngle = Helpers.NormalizeAngleDegree(MathUtils.Trigonometry.ConvertoToDegree(Math.Atan2(vector.Y, vector.X)) + 90);
				double delta = Helpers.NormalizeAngleDegree(currentAngle - baseAngle);
				// Mirrors the ViewAngle1 rules for the edge after Angle. Delta from 0 up to 180
				// gives twice the turn, 180 up to 270 gives the full circle, and any other delta
				// gives 0.
				if (delta >= 180 && delta < 270)
				{
					ViewAngle = 360;
					return;
				}
				if (delta >= 0 && delta < 180)
				{
					ViewAngle = Helpers.NormalizeAngleDegree((currentAngle - baseAngle)*2);
					return;
				}
				ViewAngle = 0;
			}
		}

		#region Protected

		/// <summary>
		/// Checks RadiusVector.
		/// </summary>
		/// <param name="vector">may be changed</param>
		protected virtual void CheckRadiusVector(ref Vector vector)
		{
			// Do nothing
		}

		/// <summary>
		/// Visible zone of item in geographical coordinates.
		/// Item should be selectable if mouse point is inside visible zone.
		/// </summary>
		/// <param name="sceneData">SceneData with information about scene</param>
		/// <returns>Visible zone of item in geographical coordinates</returns>
		protected override Rect GetVisibleBounds(ISceneData sceneData)
		{
			// The visible zone is a square around the centre. Its half-side is the larger of two
			// values: four times an icon diagonal built from the height on both axes (height 10
			// gives about 56.6), or the handle distance used by CalculateHandles. This way, clicks
			// on the outer handles still select the camera.
			double radius = Math.Max(new Vector(IconSize.Height, IconSize.Height).Length*4,
			                         RadiusVector.Length + 12.0/sceneData.Matrix.M11);
			return new Rect(Center.X - radius, Center.Y - radius, radius*2, radius*2);
		}

		protected override IUiProperties CreateUiProperties()
		{
			return new CameraUiProperties(this);
		}

		protected override void WriteUiData(CameraUiData uiData, MapData scene)
		{
			base.WriteUiData(uiData, scene);
			// The radius is saved relative to the scene size; ReadUiData converts it back with
			// ToAbsolute against the scene size at load time.
			uiData.RelativeRadiusPoint = RadiusVector.ToRelative(scene.Size).ToPointF();
			uiData.ViewAngle = (float) ViewAngle;
			uiData.IsSectorVisible = IsSectorVisible;
			uiData.IsIconRotatable = IsIconRotatable;
			uiData.UseIndicatorColor = UseIndicatorColor;
			// A missing sector colour is written as null, which
			// CameraUiData.ShouldSerializeSectorColor leaves out of the XML.
			uiData.SectorColor = SectorColor.HasValue ? SectorColor.Value.ToHtmlColor() : null;
		}

		protected override void ReadUiData(CameraUiData uiData, MapData scene)
		{
			base.ReadUiData(uiData, scene);
			// Goes through the setter, so Angle and the radius are rebuilt from the loaded vector
			// rather than stored separately.
			RadiusVector = uiData.RelativeRadiusPoint.ToVector().ToAbsolute(scene.Size);
			ViewAngle = uiData.ViewAngle;
			IsSectorVisible = uiData.IsSectorVisible;
			// A null flag comes from data saved without it; the fallback is true only when IconId
			// is null.
			IsIconRotatable = uiData.IsIconRotatable ?? IconId == null; // Все самописные старые камеры должны вращаться
			UseIndicatorColor = uiData.UseIndicatorColor;
			SectorColor = (Color4?) uiData.SectorColor?.ToColor();
		}

		#endregion
	}
}
