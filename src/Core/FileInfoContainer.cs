using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// 相对路径长度相同(模31)的文件信息容器。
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
            dataList.Add(fileInfoData);
        }

        public void Remove(FileInfoData fileInfoData)
        {
            dataList.Remove(fileInfoData);
        }

        /// <summary>
        /// same: 路径和MD5都相同; samePath: 路径相同MD5不同。
        /// </summary>
        public EFileInfoDataEqualType Contain(FileInfoData fileInfoData)
        {
            FileInfoData data = FindFileInfoData(fileInfoData.RelatePath);
            if (data == null)
            {
                return EFileInfoDataEqualType.None;
            }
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
