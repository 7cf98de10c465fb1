/*
 * Binds a map icon item to its concrete UI data class. Saving creates a blank TUiData, lets
 * WriteUiData fill it from the item and scene, then serializes it to XML. Loading parses XML into
 * TUiData and hands it to ReadUiData, and subclasses override those two hooks to carry extra
 * fields.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Serialization;

namespace Garvanex.D2D.Maps
{
  public abstract class MapIconUiDataItem<TUiData> : MapIconItem where TUiData : MapIconItemUiData, new()
  {
    protected MapIconUiDataItem(MapIconUiDataItem<TUiData> other) : base(other)
    {
    }

    protected MapIconUiDataItem()
    {
    }

    protected override MapIconItemUiData CreateUiData()
    {
      return new TUiData();
    }

    protected override string GetUiData(MapData scene)
    {
      return GetUiDataObject(scene).SerializeXml();
    }

    protected TUiData GetUiDataObject(MapData scene)
    {
      // The cast holds because CreateUiData here returns a new TUiData.
      var uiData = (TUiData)CreateUiData();
      WriteUiData(uiData, scene);
      return uiData;
    }

    protected virtual void ReadUiData(TUiData uiData, MapData scene)
    {
      base.ReadUiData(uiData, scene);
    }

    protected virtual bool SetUiData(MapData scene, string xml)
    {
      // On malformed XML, false is returned and the item is left unchanged.
      if (!xml.TryDeserializeXml<TUiData>(out var uiData))
      {
        return false;
      }

      ReadUiData(uiData, scene);
      return true;
    }

    protected virtual void WriteUiData(TUiData uiData, MapData scene)
    {
      base.WriteUiData(uiData, scene);
    }
  }
}
