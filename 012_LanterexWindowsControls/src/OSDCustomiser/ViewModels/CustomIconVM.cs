/*
 * View model for one numbered custom icon slot. Index is the position that DropVM.Drop reports as
 * the drop target. IconOutputId turns the IconName enum's underlying integer into a string.
 */
using Lanterex.Windows.Controls.OSDCustomiser.Models;
using System;

namespace Lanterex.Windows.Controls.OSDCustomiser.ViewModels
{
    public class CustomIconVM : IconVMBase
    {

        public int Index { get; set; }

        public CustomIconVM(int index)
        {
            Index = index;
        }

        public CustomIconVM(int index, OSDMenuIcons iconName, Uri imgSrc) : base(iconName, imgSrc)
        {

            Index = index;

        }

        public string IconOutputId
        {
            get
            {
                // The enum is cast to int before ToString, so an icon whose underlying value is 5
                // yields "5" rather than its member name.
                return ((int)(IconName)).ToString();
            }
        }
    }
}
