/*
 * Builds the bearing-wall set that a wall-amount calculation works on, and moves flagged candidate
 * walls from MakeBearingWallOutput records either into that set or into the input's
 * AddBearingWall. SetData starts from fresh first- and second-floor lists and appends the input's
 * BearingWall entries, then its AddBearingWall entries. The instance Set...CheckData methods
 * append unlocked flagged walls to the calculation's own lists without changing any lock. The
 * static AddBearingWallFrom... methods and ReMakeBearingWall write into dat.AddBearingWall and set
 * each taken record's lock to 1. Each record carries three candidates (left wall, right wall,
 * alpNZX), each with its own flag and lock, and is routed by floor: 1 goes to the first-floor
 * list, any other value to the second.
 */
using System.Collections.Generic;

namespace WallamountCalc.MakeBearingWall
{
    internal class CallWallamount : Wallamount<DtBaseInput>
    {
        /// <summary>
        /// The safety rate is assigned only after the base constructor has returned.
        /// </summary>
        public CallWallamount(DtBaseInput dat, WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.ALL) : base(dat, mode)
        {
            SafetyRate = dat.SafetyFactor;
        }

        /// <summary>
        /// Both floor lists are new list objects built from WallamountBaseInput, separate from the
        /// lists held in dat. If BearingWall, AddBearingWall or any of their floor lists is null,
        /// that source is skipped, so with neither present the calculation starts with two empty
        /// lists.
        /// </summary>
        protected override void SetData(DtBaseInput dat)
        {
            WallamountBaseInput = dat.WallamountBaseInput;
            Floorarea = dat.FloorArea;
            DtBearingWall bearingWall = new DtBearingWall(dat.FloorArea);
            bearingWall.BearingWallList_1F = new DtBearingWall.BearingWallInfoList<DtBearingWall.BearingWallInfo>(dat.WallamountBaseInput);
            bearingWall.BearingWallList_2F = new DtBearingWall.BearingWallInfoList<DtBearingWall.BearingWallInfo>(dat.WallamountBaseInput);
            Bearingwall = bearingWall;

            // Base walls are appended before added walls, so in each floor list the entries of
            // dat.BearingWall come first, followed by those of dat.AddBearingWall.
            if (dat.BearingWall?.BearingWallList_1F != null)
            {
                foreach (var info in dat.BearingWall.BearingWallList_1F)
                {
                    Bearingwall.BearingWallList_1F.Add(info);
                }
            }
            if (dat.BearingWall?.BearingWallList_2F != null)
            {
                foreach (var info in dat.BearingWall.BearingWallList_2F)
                {
                    Bearingwall.BearingWallList_2F.Add(info);
                }
            }
            if (dat.AddBearingWall?.BearingWallList_1F != null)
            {
                foreach (var info in dat.AddBearingWall.BearingWallList_1F)
                {
                    Bearingwall.BearingWallList_1F.Add(info);
                }
            }
            if (dat.AddBearingWall?.BearingWallList_2F != null)
            {
                foreach (var info in dat.AddBearingWall.BearingWallList_2F)
                {
                    Bearingwall.BearingWallList_2F.Add(info);
                }
            }
        }

        /// <summary>
        /// Appends the left-wall info of every record whose left flag is 1 and left lock is 0 to
        /// this calculation's lists. Locks are left untouched, so calling this twice appends the
        /// same walls twice, and dat.AddBearingWall is not changed.
        /// </summary>
        internal void SetLeftWallCheckData(List<MakeBearingWallOutput> outputList)
        {
            DtBearingWall bearingWall = Bearingwall;

            var mat = outputList.FindAll(output => output.LeftWallSurfaceMaterialFlg == 1 && output.LeftWallSurfaceMaterialLock == 0);
            foreach (var output in mat)
            {
                // Floor values other than 1, including 0, go to the second-floor list.
                if (output.floor == 1)
                {
                    bearingWall.BearingWallList_1F.Add(output.LeftWallInfo);
                }
                else
                {
                    bearingWall.BearingWallList_2F.Add(output.LeftWallInfo);
                }
            }
        }

        /// <summary>
        /// Same selection and routing as SetLeftWallCheckData, using the right-wall flag, lock and
        /// info.
        /// </summary>
        internal void SetRightWallCheckData(List<MakeBearingWallOutput> outputList)
        {
            DtBearingWall bearingWall = Bearingwall;

            var mat = outputList.FindAll(output => output.RightWallSurfaceMaterialFlg == 1 && output.RightWallSurfaceMaterialLock == 0);
            foreach (var output in mat)
            {
                if (output.floor == 1)
                {
                    bearingWall.BearingWallList_1F.Add(output.RightWallInfo);
                }
                else
                {
                    bearingWall.BearingWallList_2F.Add(output.RightWallInfo);
                }
            }
        }

        /// <summary>
        /// Same selection and routing as SetLeftWallCheckData, using alpNZXFlg, alpNZXLock and
        /// alpNZXWallInfo.
        /// </summary>
        internal void SetAlpNZXCheckData(List<MakeBearingWallOutput> outputList)
        {
            DtBearingWall bearingWall = Bearingwall;

            var mat = outputList.FindAll(output => output.alpNZXFlg == 1 && output.alpNZXLock == 0);
            foreach (var output in mat)
            {
                if (output.floor == 1)
                {
                    bearingWall.BearingWallList_1F.Add(output.alpNZXWallInfo);
                }
                else
                {
                    bearingWall.BearingWallList_2F.Add(output.alpNZXWallInfo);
                }
            }
        }

        /// <summary>
        /// Commits unlocked left-wall candidates to dat.AddBearingWall and locks them. A floor of 0
        /// takes every floor and a lockDirection of 0 takes every WallDirection; otherwise both
        /// must match exactly. Example: floor 2 with lockDirection 0 takes the second-floor records
        /// of any direction whose left flag is 1 and lock is 0. Because each taken record is set to
        /// lock 1, a second call with the same arguments adds nothing.
        /// </summary>
        internal static void AddBearingWallFromLeftWallCheckData(DtBaseInput dat, List<MakeBearingWallOutput> outputList, int floor, int lockDirection)
        {
            // Created only on first use, so walls added by earlier calls are kept and appended to.
            if (dat.AddBearingWall == null)
            {
                dat.AddBearingWall = new DtBearingWall(dat.FloorArea);
            }

            var mat = outputList.FindAll(output =>
            {
                if (floor == 0 || output.floor == floor)
                {
                    if (lockDirection == 0 || output.WallDirection == lockDirection)
                    {
                        if (output.LeftWallSurfaceMaterialFlg == 1)
                        {
                            return output.LeftWallSurfaceMaterialLock == 0;
                        }
                    }
                }

                return false;
            });

            foreach (var output in mat)
            {
                // Even when floor is 0, records are routed by their own floor value: 1 to the
                // first-floor list, anything else to the second.
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.LeftWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.LeftWallInfo);
                }
                // Locking keeps the record out of later calls of this method and of
                // SetLeftWallCheckData, whose filters need lock 0; ReMakeBearingWall still takes
                // it in its lock-1 pass.
                output.LeftWallSurfaceMaterialLock = 1;
            }
        }

        /// <summary>
        /// Same as AddBearingWallFromLeftWallCheckData, using the right-wall flag, lock and info.
        /// </summary>
        internal static void AddBearingWallFromRightWallCheckData(DtBaseInput dat, List<MakeBearingWallOutput> outputList, int floor, int lockDirection)
        {
            if (dat.AddBearingWall == null)
            {
                dat.AddBearingWall = new DtBearingWall(dat.FloorArea);
            }

            var mat = outputList.FindAll(output =>
            {
                if (floor == 0 || output.floor == floor)
                {
                    if (lockDirection == 0 || output.WallDirection == lockDirection)
                    {
                        if (output.RightWallSurfaceMaterialFlg == 1)
                        {
                            return output.RightWallSurfaceMaterialLock == 0;
                        }
                    }
                }

                return false;
            });

            foreach (var output in mat)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.RightWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.RightWallInfo);
                }
                output.RightWallSurfaceMaterialLock = 1;
            }
        }

        /// <summary>
        /// Same as AddBearingWallFromLeftWallCheckData, using the alpNZX flag, lock and info.
        /// </summary>
        internal static void AddBearingWallFromAlpNZXCheckData(DtBaseInput dat, List<MakeBearingWallOutput> outputList, int floor, int lockDirection)
        {
            if (dat.AddBearingWall == null)
            {
                dat.AddBearingWall = new DtBearingWall(dat.FloorArea);
            }

            var mat = outputList.FindAll(output =>
            {
                if (floor == 0 || output.floor == floor)
                {
                    if (lockDirection == 0 || output.WallDirection == lockDirection)
                    {
                        if (output.alpNZXFlg == 1)
                        {
                            return output.alpNZXLock == 0;
                        }
                    }
                }

                return false;
            });

            foreach (var output in mat)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.alpNZXWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.alpNZXWallInfo);
                }
                output.alpNZXLock = 1;
            }
        }

        /// <summary>
        /// Rebuilds dat.AddBearingWall from scratch out of the records. After a call, every flagged
        /// candidate in outputList is in it once and is locked. Anything earlier in
        /// dat.AddBearingWall that does not come from outputList is dropped.
        /// </summary>
        internal static void ReMakeBearingWall(DtBaseInput dat, List<MakeBearingWallOutput> outputList)
        {
            dat.AddBearingWall = new DtBearingWall(dat.FloorArea);

            // All three lock-1 sets are gathered before any lock is changed below. If the unlocked
            // passes ran first, the walls they lock would also match here and be added twice.
            var left = outputList.FindAll(output => output.LeftWallSurfaceMaterialFlg == 1 && output.LeftWallSurfaceMaterialLock == 1);
            foreach (var output in left)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.LeftWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.LeftWallInfo);
                }
            }
            var right = outputList.FindAll(output => output.RightWallSurfaceMaterialFlg == 1 && output.RightWallSurfaceMaterialLock == 1);
            foreach (var output in right)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.RightWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.RightWallInfo);
                }
            }
            var alpNZX = outputList.FindAll(output => output.alpNZXFlg == 1 && output.alpNZXLock == 1);
            foreach (var output in alpNZX)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.alpNZXWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.alpNZXWallInfo);
                }
            }

            // Unlocked flagged candidates are added after all the previously locked ones and are
            // then locked. Within each floor list the order is therefore locked left, right and
            // alpNZX, followed by newly locked left, right and alpNZX.
            var leftMat = outputList.FindAll(output => output.LeftWallSurfaceMaterialFlg == 1 && output.LeftWallSurfaceMaterialLock == 0);
            foreach (var output in leftMat)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.LeftWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.LeftWallInfo);
                }
                output.LeftWallSurfaceMaterialLock = 1;
            }
            var rightMat = outputList.FindAll(output => output.RightWallSurfaceMaterialFlg == 1 && output.RightWallSurfaceMaterialLock == 0);
            foreach (var output in rightMat)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.RightWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.RightWallInfo);
                }
                output.RightWallSurfaceMaterialLock = 1;
            }
            var alpNZXMat = outputList.FindAll(output => output.alpNZXFlg == 1 && output.alpNZXLock == 0);
            foreach (var output in alpNZXMat)
            {
                if (output.floor == 1)
                {
                    dat.AddBearingWall.BearingWallList_1F.Add(output.alpNZXWallInfo);
                }
                else
                {
                    dat.AddBearingWall.BearingWallList_2F.Add(output.alpNZXWallInfo);
                }
                output.alpNZXLock = 1;
            }
        }
    }
}
