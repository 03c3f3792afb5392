/*
 * Holds the options the auto dimension text command reads: the offset as text, the chosen text
 * position and the leader flag. Offset and leader raise change notifications for WPF binding.
 * Defaults are offset "0", the second position (Below) and no leader.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Autodesk.Revit.DB;

namespace Ads
{
    public class OptionsAutoDimTextViewModel : ViewModelBase
    {
        private string _offsetValue;
        private bool _leader;

        public string OffsetValue
        {
            get => _offsetValue;
            set
            {
                _offsetValue = value;
                OnPropertyChanged( "OffsetValue" );
            }
        }

        public List<RelativePosition> AllLineRelativePositions { get; set; }
        /// <summary>
        /// SetTextPosition reads Position from this each time it is called.
        /// </summary>
        public RelativePosition SelectedLineRelativePositions { get; set; }

        public bool IsLeader
        {
            get => _leader;
            set
            {
                _leader = value;
                OnPropertyChanged( "IsLeader" );
            }
        }

        public OptionsAutoDimTextViewModel()
        {
            AllLineRelativePositions = new List<RelativePosition>
            {
                new RelativePosition( DimLineRelativePosition.Above ),
                new RelativePosition( DimLineRelativePosition.Below )
            };
            SelectedLineRelativePositions = AllLineRelativePositions.LastOrDefault();
            OffsetValue = "0";
            IsLeader = false;
        }
    }

    public class RelativePosition
    {
        public DimLineRelativePosition Position { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Pairs a position with its display label; any value other than Above gets the below
        /// label.
        /// </summary>
        public RelativePosition( DimLineRelativePosition position )
        {
            Position = position;
            if (Position == DimLineRelativePosition.Above)
            {
                Name = "Remain above text";
            }
            else
            {
                Name = "Remain below text";
            }
        }
    }
}
