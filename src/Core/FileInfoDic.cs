/*
 * Keeps file records in two views: a list in insertion order, used for counting, index access and
 * writing, and buckets keyed by path length, so that a lookup by path searches only one bucket.
 * Add and Remove keep both views in step. Each query by path (Got, ContainPath, FindFileInfoData)
 * maps the path to its bucket with GetLength and answers from that bucket alone. It gives a
 * negative result when that bucket was never created.
 */
using System.Text;
using System.Collections.Generic;
using Priveza;

namespace EVVONEX.Core
{
    /// <summary>
    /// 文件信息字典。
    /// </summary>
    public class FileInfoDic
    {
        // 资源数据容器，对资源数据进行分类，目的是为了提高查找速度
        private FileInfoContainer[] fileInfoContainerArray;         // 根据文件名相对路径的长度来进行分类
        // 所有资源数据列表
        private List<FileInfoData> dataList;                        // 资源数据列表
        public FileInfoDic()
        {
            // Allocates 32 bucket slots but creates no bucket; a slot stays null until Add first
            // lands on its index.
            fileInfoContainerArray = new FileInfoContainer[32];
            dataList = new List<FileInfoData>();
        }
        /// <summary>
        /// 添加文件。
        /// </summary>
        /// <param name="fileInfoData"></param>
        public void Add(FileInfoData fileInfoData)
        {
            // 将文件放入对应的容器中
            string relatePath = fileInfoData.RelatePath;
            // A path of length 10 goes to bucket 10, and so does a path of length 41, so one
            // bucket can hold paths of different lengths.
            int index = GetLength(relatePath);
            FileInfoContainer fileInfoContainer = fileInfoContainerArray[index];
            if (fileInfoContainer == null)
            {
                fileInfoContainer = new FileInfoContainer(index);
                fileInfoContainerArray[index] = fileInfoContainer;
            }
            if (fileInfoContainer != null)
            {
                fileInfoContainer.Add(fileInfoData);
            }
            // 将文件添加到实际的数据列表中
            dataList.Add(fileInfoData);

        }
        /// <summary>
        /// 移除指定索引的文件。
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // Removal by position goes through Remove so that the bucket copy is dropped along
            // with the list entry; an index outside the list throws from the List indexer.
            FileInfoData fileInfoData = dataList[index];
            Remove(fileInfoData);
        }
        /// <summary>
        /// 移除指定文件。
        /// </summary>
        /// <param name="fileInfoData"></param>
        public void Remove(FileInfoData fileInfoData)
        {
            // 将文件从对应容器中移除
            string relatePath = fileInfoData.RelatePath;
            // Uses the same bucket rule as Add, so a record is found again only while its
            // RelatePath is the one it was added with. List.Remove then drops only the first list
            // item equal to the argument.
            int index = GetLength(relatePath);
            FileInfoContainer fileInfoContainer = fileInfoContainerArray[index];
            if (fileInfoContainer != null)
            {
                fileInfoContainer.Remove(fileInfoData);
            }
            // 将文件从实际的数据列表中移除
            dataList.Remove(fileInfoData);
        }
        /// <summary>
        /// 文件数量。
        /// </summary>
        public int Count
        {
            get
            {
                if (dataList == null)
                {
                    return 0;
                }
                return dataList.Count;
            }
        }
        /// <summary>
        /// 索引器。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public FileInfoData this[int index]
        {
            get
            {
                if (dataList == null || dataList.Count == 0)
                {
                    // An empty dictionary returns null for any index, while a non-empty one throws
                    // on an out-of-range index, as List does.
                    return null;
                }
                return dataList[index];
            }
        }
        /// <summary>
        /// 获取文件信息。
        /// </summary>
        /// <param name="fileInfoData"></param>
        /// <returns></returns>
        public EFileInfoDataEqualType Got(FileInfoData fileInfoData)
        {
            string relatePath = fileInfoData.RelatePath;
            int index = GetLength(relatePath);

            FileInfoContainer container = fileInfoContainerArray[index];
            // With no bucket for this length the file counts as None without asking any container;
            // otherwise the bucket's own result, such as same or samePath, is returned.
            if (container == null)
            {
                return EFileInfoDataEqualType.None;
            }
            EFileInfoDataEqualType equalType = container.Contain(fileInfoData);
            return equalType;
        }
        /// <summary>
        /// 是否存在指定路径的文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ContainPath(string path)
        {
            int index = GetLength(path);
            FileInfoContainer container = fileInfoContainerArray[index];
            if (container == null)
            {
                return false;
            }
            bool isSame = container.ContainPath(path);
            return isSame;
        }
        public FileInfoData FindFileInfoData(string path)
        {
            int index = GetLength(path);
            FileInfoContainer container = fileInfoContainerArray[index];
            if (container == null)
            {
                return null;
            }
            FileInfoData data = container.FindFileInfoData(path);
            return data;
        }
        /// <summary>
        /// Maps a path to a bucket from 0 to 30 by taking its length modulo 31; a null path throws
        /// here, so every path-based member needs a non-null path.
        /// </summary>
        private int GetLength(string s)
        {
            int tempLength = s.Length;
            tempLength = tempLength % 31;
            return tempLength;
        }
        /// <summary>
        /// 获取写入此磁盘的数据。
        /// </summary>
        /// <param name="recorder"></param>
        public void GetWriteInfo(StringBuilder recorder)
        {
            // Writes one line per record in insertion order: the relative path, a space, the MD5
            // and a newline. FileInfoDicPair uses the same line format in its info file.
            if (dataList != null)
            {
                for (int i = 0, imax = dataList.Count; i < imax; ++i)
                {
                    FileInfoData fileInfoData = dataList[i];
                    recorder.Append(fileInfoData.RelatePath);
                    recorder.Append(" ");
                    recorder.Append(fileInfoData.MD5);
                    recorder.Append("\n");
                }
            }
        }
    }
}
