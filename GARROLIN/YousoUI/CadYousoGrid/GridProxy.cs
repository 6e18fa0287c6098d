/*
 * Undo and redo records for edits to the X and Y grid lines. Each class stores what it needs when
 * it is constructed. Add applies the edit and Del reverses it. Both act only when the database
 * passed in is a CadYousoDB whose IsDoUndo returns true. Every change that moves grids then calls
 * jdtData.GridPositionReset and raises the "GridModifid" property change; Rename changes only the
 * name and raises only the property change.
 */
using System;
using System.Collections.Generic;

namespace GARROLIN.YousoUI.CadYousoGrid
{
    #region  Grid
    /// <summary>
    /// Records inserting gridAdded into the X or Y grid list. gridFront is given a new pitch when
    /// the grid goes in and gets its saved pitch back when the grid is taken out.
    /// </summary>
    public class AddGrid : CadYousoProxy_
    {
        /// <summary>
        /// Chooses target.GridX when true and target.GridY when false, in both Add and Del.
        /// </summary>
        public bool isXGrid;
        public JDT.GRID gridAdded;
        public JDT.GRID gridFront;
        public JDT.GRID gridBack;
        public string strNewName;
        /// <summary>
        /// Pitch written back to gridFront by Del. The constructor fills it from its
        /// oldIntervalBack argument, not from intervalFront.
        /// </summary>
        public double intervalFrontSv;
        public double intervalFront;
        public double intervalBack;
        public AddGrid(CadYousoDB cadYousoDB, bool isXGrid,
            JDT.GRID gridAdded, JDT.GRID gridFront, JDT.GRID gridBack,
            double intervalFront, double intervalBack, double oldIntervalBack) : base(cadYousoDB)
        {
            this.isXGrid = isXGrid;
            this.gridAdded = gridAdded;
            this.gridFront = gridFront;
            this.gridBack = gridBack;
            this.intervalFront = intervalFront;
            this.intervalBack = intervalBack;
            this.intervalFrontSv = oldIntervalBack;

        }
        public override void Add(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {



                    var jdtData = target.jdtData;
                    List<JDT.GRID> Grid = isXGrid ? target.GridX : target.GridY;
                    // The new grid goes directly before gridBack. For example, with [A, B, C] and
                    // gridBack C, IndexOf gives 2 and the list becomes [A, B, N, C]. gridBack must
                    // already be in the list, because IndexOf returns -1 otherwise and Insert
                    // throws.
                    if (gridBack != null)
                    {
                        int iBack = Grid.IndexOf(gridBack);
                        Grid.Insert(iBack, gridAdded);
                    }
                    else
                    {//front 方向にデータを逆追加
                        // With no back neighbour, the grid is appended as the last element.
                        Grid.Add(gridAdded);
                    }
                    if (gridFront != null)
                    {
                        // Overwrites gridFront's pitch with intervalFront; it is not added to the
                        // old value.
                        gridFront.Pitch = intervalFront;
                    }
                    jdtData.GridPositionReset();//ここでやらないと、３軸ともやる謂れはないので

                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
        public override void Del(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    var jdtData = target.jdtData;
                    List<JDT.GRID> Grid = isXGrid ? target.GridX : target.GridY;
                    // List.Remove returns false and changes nothing if the grid is absent, so the
                    // pitch restore and refresh below still run.
                    Grid.Remove(gridAdded);
                    if (gridFront != null)
                    {
                        gridFront.Pitch = intervalFrontSv;
                    }
                    jdtData.GridPositionReset();//ここでやらないと、３軸ともやる謂れはないので

                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
    }
    public class DelGrid : CadYousoProxy_
    {
        public bool isXGrid;
        public JDT.GRID gridDel;
        public JDT.GRID gridFront;
        public JDT.GRID gridBack;
        /// <summary>
        /// Pitch the deleted grid had, added onto gridFront by Add.
        /// </summary>
        public double svPitchGridDel;
        /// <summary>
        /// Absolute pitch that Del writes back onto gridFront when the grid is reinserted.
        /// </summary>
        public double svPitch;
        public DelGrid(CadYousoDB cadYousoDB, bool isXGrid, JDT.GRID gridDel, JDT.GRID gridFront, JDT.GRID gridBack, double svPitch)
            : base(cadYousoDB)
        {
            this.isXGrid = isXGrid;
            this.gridDel = gridDel;
            this.gridFront = gridFront;
            this.gridBack = gridBack;
            this.svPitch = svPitch;
            // Read at construction, so gridDel must be non-null, and later pitch edits to it are
            // not picked up.
            this.svPitchGridDel = gridDel.Pitch;
        }

        public override void Add(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    var jdtData = target.jdtData;
                    List<JDT.GRID> Grid = isXGrid ? target.GridX : target.GridY;
                    Grid.Remove(gridDel);
                    if (gridFront != null)
                    {
                        // Merges the removed grid's pitch into its front neighbour. For example,
                        // front 910 plus deleted 455 gives 1365.
                        gridFront.Pitch += svPitchGridDel;
                    }
                    jdtData.GridPositionReset();//ここでやらないと、３軸ともやる謂れはないので

                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
        public override void Del(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    var jdtData = target.jdtData;
                    List<JDT.GRID> Grid = isXGrid ? target.GridX : target.GridY;
                    // Reinsertion follows the same placement rule as AddGrid.Add: before gridBack,
                    // or at the end when there is none.
                    if (gridBack != null)
                    {
                        int iBack = Grid.IndexOf(gridBack);
                        Grid.Insert(iBack, gridDel);
                    }
                    else
                    {//front 方向にデータを逆追加
                        Grid.Add(gridDel);
                    }
                    if (gridFront != null)
                    {
                        // Sets the saved absolute pitch instead of subtracting svPitchGridDel, so
                        // 1365 returns to the 910 captured earlier.
                        gridFront.Pitch = svPitch;
                    }

                    jdtData.GridPositionReset();//ここでやらないと、３軸ともやる謂れはないので

                    target.OnPropertyChanged("GridModifid");
                }
            }
        }

    }
    /// <summary>
    /// Swaps a grid's Name between two stored strings. Add applies strNameNew and Del restores
    /// strNameOld.
    /// </summary>
    public class Rename : CadYousoProxy_
    {
        public JDT.GRID grid;
        public string strNameNew;
        public string strNameOld;
        public Rename(CadYousoDB cadYousoDB, JDT.GRID grid, string strNameOld, string strNameNew) : base(cadYousoDB)
        {
            this.grid = grid;
            this.strNameOld = strNameOld;
            this.strNameNew = strNameNew;
        }
        public override void Add(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    // Only the name changes, so unlike the other records no GridPositionReset call
                    // is made.
                    grid.Name = strNameNew;
                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
        public override void Del(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    grid.Name = strNameOld;
                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
    }
    /// <summary>
    /// Sets one grid's Pitch to newValue in Add and back to oldValue in Del, then recomputes
    /// positions.
    /// </summary>
    public class Interval : CadYousoProxy_
    {
        public JDT.GRID grid;
        public double oldValue;
        public double newValue;
        public Interval(CadYousoDB cadYousoDB, JDT.GRID grid, double oldValue, double newValue) : base(cadYousoDB)
        {
            this.grid = grid;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }
        public override void Add(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    var jdtData = target.jdtData;
                    // A direct assignment, so applying the record twice leaves the same pitch as
                    // applying it once.
                    grid.Pitch = newValue;
                    jdtData.GridPositionReset();
                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
        public override void Del(xframe.XDataBase db)
        {
            var target = db as CadYousoDB;
            if (target != null)
            {
                if (target.IsDoUndo())
                {
                    var jdtData = target.jdtData;
                    grid.Pitch = oldValue;
                    jdtData.GridPositionReset();
                    target.OnPropertyChanged("GridModifid");
                }
            }
        }
    }
    #endregion
}
