using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Door UI data for XML, with six optional bitmap fields. XmlSerializer calls each
    /// ShouldSerialize method, so a field with no value is left out of the output instead of being
    /// written as empty.
    /// </summary>
    [Serializable, XmlRoot("CsDoorUiData")]
    public class DoorUiData : MapIconItemUiData
    {
        public BitmapData? BitmapData1;
        public BitmapData? BitmapData2;
        public BitmapData? BitmapData3;
        public BitmapData? BitmapData4;
        public BitmapData? BitmapData5;
        public BitmapData? BitmapData6;

        public bool ShouldSerializeBitmapData1()
        {
            return BitmapData1.HasValue;
        }

        public bool ShouldSerializeBitmapData2()
        {
            return BitmapData2.HasValue;
        }

        public bool ShouldSerializeBitmapData3()
        {
            return BitmapData3.HasValue;
        }

        public bool ShouldSerializeBitmapData4()
        {
            return BitmapData4.HasValue;
        }

        public bool ShouldSerializeBitmapData5()
        {
            return BitmapData5.HasValue;
        }

        public bool ShouldSerializeBitmapData6()
        {
            return BitmapData6.HasValue;
        }
    }
}
