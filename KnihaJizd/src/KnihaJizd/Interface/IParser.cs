/*
 * Contract for turning the checked items of a CheckedListBox into a DriveList.
 */
using KnihaJizd.Model;
using System.Windows.Forms;

namespace KnihaJizd.Interface
{
    interface IParser
    {
        DriveList Parse(CheckedListBox.CheckedItemCollection checkedItemCollection);
    }
}
