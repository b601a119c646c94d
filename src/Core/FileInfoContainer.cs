/*
 * A bucket of file entries searched in a straight line by relative path. Contain tells whether an
 * incoming entry is new, unchanged or changed by comparing its MD5 with the stored entry that has
 * the same path.
 */
using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Bucket of entries whose relative paths have the same length modulo 31.
    /// </summary>
    public class FileInfoContainer
    {
        private int index;
        private List<FileInfoData> dataList = new List<FileInfoData>();

        public FileInfoContainer(int index)
        {
            this.index = index;
        }

        public void Add(FileInfoData fileInfoData)
        {
            // There is no duplicate check: two entries with the same path are both kept, and
            // lookups return the one added first.
            dataList.Add(fileInfoData);
        }

        public void Remove(FileInfoData fileInfoData)
        {
            // Removes the first entry equal to the argument. FileInfoData does not override
            // Equals, so this matches the same instance, not just the same path.
            dataList.Remove(fileInfoData);
        }

        /// <summary>
        /// same: same path and MD5; samePath: same path, another MD5.
        /// </summary>
        public EFileInfoDataEqualType Contain(FileInfoData fileInfoData)
        {
            FileInfoData data = FindFileInfoData(fileInfoData.RelatePath);
            if (data == null)
            {
                return EFileInfoDataEqualType.None;
            }
            // The string == test is exact and case-sensitive, so the same hash written in another
            // letter case counts as samePath.
            if (data.MD5 == fileInfoData.MD5)
            {
                return EFileInfoDataEqualType.same;
            }
            return EFileInfoDataEqualType.samePath;
        }

        public bool ContainPath(string path)
        {
            return FindFileInfoData(path) != null;
        }

        public FileInfoData FindFileInfoData(string path)
        {
            for (int i = 0, imax = dataList.Count; i < imax; ++i)
            {
                if (dataList[i].RelatePath == path)
                {
                    return dataList[i];
                }
            }
            return null;
        }
    }

    public enum EFileInfoDataEqualType
    {
        None,
        same,
        samePath,
    }
}
