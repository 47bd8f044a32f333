/*
 * Holds one shape entry's index, names and geometry string, and orders entries by Index alone, so
 * sorting puts the lowest index first.
 */
using System;
using System.Linq;

namespace Common.Gallery
{
    public class ShapeIndexInfo:IComparable
    {
        public int Index { get; set; }
        public string NameZh { get; set; }
        public string NameEn { get; set; }
        public string GeoString { get; set; }


        public ShapeIndexInfo(int index, string nameZh,string nameEn, string geoString)
        {
            Index = index;
            NameZh = nameZh;
            NameEn = nameEn;
            GeoString = geoString;
        }

        public int CompareTo(object obj)
        {
            if (obj is ShapeIndexInfo)
            {
                var o = (ShapeIndexInfo)obj;
                if (Index > o.Index) return 1;
                else if (Index == o.Index) return 0;
                return -1;
            }
            // Null or any non-ShapeIndexInfo returns -1, ranking this entry ahead of it.
            return -1;
        }
    }
}
