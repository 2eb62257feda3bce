/*
 * Keeps search hits as node and degree pairs. The addSearchedNode methods insert each hit so that
 * the list stays ordered by degree from high to low, while add appends without ordering.
 */
using System.Collections.Generic;
using System.Xml;

namespace InterfaceClass
{
    //搜索到的节点及其匹配程度
    public class SearchedItem
    {
        public XmlNode node;
        /// <summary>
        /// A higher degree means a better match, because addSearchedNode places higher values
        /// first.
        /// </summary>
        public int degree;

        public SearchedItem(XmlNode node, int degree)
        {
            this.node = node;
            this.degree = degree;
        }
    }

    /// <summary>
    /// 搜索结果，addSearchedNode和addSearchedNode2按匹配程度排列，最匹配的在前。
    /// </summary>
    public class SearchedItemsList
    {
        public List<SearchedItem> searchedItems = new List<SearchedItem>();

        public int count
        {
            get { return searchedItems.Count; }
        }

        public void clear()
        {
            searchedItems.Clear();
        }

        public void add(SearchedItem item)
        {
            // The item is appended as it is. Mixing this with addSearchedNode can leave the list
            // out of degree order.
            searchedItems.Add(item);
        }

        //菜单项：排在匹配程度低于它的项之前，同等程度的保持加入的顺序
        public void addSearchedNode(SearchedItem item)
        {
            // Worked example: with degrees [5,3,3,1], a new 3 finds the first lower degree at
            // index 3, giving [5,3,3,3,1]. A new 6 goes in at index 0. A new 0 finds none (-1) and
            // is appended.
            int index = searchedItems.FindIndex(searched => searched.degree < item.degree);
            searchedItems.Insert(index < 0 ? searchedItems.Count : index, item);
        }

        //型钢列表中的数据行
        public void addSearchedNode2(SearchedItem item)
        {
            addSearchedNode(item);
        }
    }
}
