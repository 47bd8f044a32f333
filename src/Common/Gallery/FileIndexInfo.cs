/*
 * Pairs a file name with an integer position so that a list of such pairs sorts by position alone.
 */
using System;

namespace Common.Gallery
{
    public class FileIndexInfo : IComparable
    {
        private int _index;
        private String _filename;

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public String Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public FileIndexInfo(int index, String filename)
        {
            Index = index;
            Filename = filename;
        }

        /// <summary>
        /// Compares by Index only and ignores Filename, so equal indexes tie; Index 3 against 5
        /// gives -1, and 5 against 3 gives 1.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (obj is FileIndexInfo)
            {
                FileIndexInfo o = (FileIndexInfo)obj;
                if (Index > o.Index)
                {
                    return 1;
                }
                if (Index == o.Index)
                {
                    return 0;
                }
                return -1;
            }
            // Any argument that is not a FileIndexInfo, null included, gives -1.
            return -1;
        }
    }
}
