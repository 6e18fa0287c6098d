/*
 * Measures how much of the second-floor wall length sits directly on first-floor walls, for plain
 * modelled walls plus bearing walls from a DtBearingWall. BeneathRate gathers the walls of each
 * floor, drops bearing walls of type 10 and walls that are equal under WallInfo.Equals, and points
 * every segment the same way. It then adds up the overlapping lengths through G2.relLL, and uses
 * G2.LdelLaps against the overlaps to get each floor's remaining pieces. WallInfoList keeps the
 * raw walls in BaseList and splits any slanted wall into a horizontal and a vertical piece.
 */
using CG;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;


namespace WallamountCalc
{
    /// <summary>
    /// 계산 외벽
    /// </summary>
    public class DtWall
    {
        /// <summary>
        /// Supplies BearingWallList_1F and BearingWallList_2F, whose BaseList entries are merged
        /// with Wall_1F and Wall_2F. Wall_1F and Wall_2F must be set before BeneathRate is read,
        /// because Concat throws on a null list.
        /// </summary>
        DtBearingWall BearingWall;
        /// <summary>
        /// 계산 외벽
        /// </summary>
        public DtWall(DtBearingWall BearingWall)
        {
            this.BearingWall = BearingWall;
        }
        /// <summary>
        /// 모델링 외벽
        /// </summary>
        public List<WallInfo> Wall_1F { get; set; }
        /// <summary>
        /// 모델링 외벽
        /// </summary>
        public List<WallInfo> Wall_2F { get; set; }



        /// <summary>
        /// 하부층등비율
        /// </summary>
        public (double rate, List<ZPP> SameList, List<ZPP> NewList, List<ZPP> BeforeList) BeneathRate
        {
            // Returns the percentage plus three segment lists: the overlaps, the first-floor
            // pieces and the second-floor pieces that G2.LdelLaps produced against those overlaps.
            get
            {
                //내력벽 유형(10) 은 모두 제외

                var sameLenth = 0D;
                // Sums the length of every distinct second-floor wall and is the denominator of
                // the rate.
                var allLength = 0D;
                var sameLdelListZPP = new List<ZPP>();

                // Distinct compares with GetHashCode, which hashes the ordered coordinate pair, so
                // a wall and its reversed copy can both pass it. The pairwise Equals scan below
                // removes such pairs.
                var AllWallList = new List<WallInfo>().Concat(Wall_2F).Concat(BearingWall.BearingWallList_2F.BaseList.FindAll(item => item.WallType != 10).Distinct()).Distinct().ToList();
                var AllWallList2 = new List<WallInfo>();

                foreach (var AllWallItem in AllWallList)
                {
                    var conta = false;
                    foreach (var AllWallItem_c in AllWallList2)
                    {
                        if (AllWallItem_c.Equals(AllWallItem))
                        {
                            conta = true; break;
                        }
                    }
                    if (!conta)
                    {
                        AllWallList2.Add(AllWallItem);
                    }
                }

                // Each second-floor wall is compared with every first-floor wall, so one wall can
                // add several overlap segments.
                foreach (var RootWall in AllWallList2)
                {
                    var root_p1 = RootWall.LineCoordinate.Item1;
                    var root_p2 = RootWall.LineCoordinate.Item2;
                    // Swaps the ends when either X or Y decreases. For example, (0,5)-(3,2)
                    // becomes (3,2)-(0,5) because Y falls, even though X then falls.
                    // WCMath.ChangeRightDirectionLine is applied after the swap.
                    if (root_p1.X > root_p2.X || root_p1.Y > root_p2.Y) //길이방향 수정
                    {
                        var temp_p = root_p2;
                        root_p2 = root_p1;
                        root_p1 = temp_p;
                    }
                    //2023.04.27 방향변경
                    WCMath.ChangeRightDirectionLine(ref root_p1, ref root_p2);

                    var eachFloorWallList = new List<WallInfo>();

                    // Builds the first-floor list again on every outer pass, with the same merge
                    // and reversed-duplicate removal used for the second floor.
                    foreach (var AllWallItem in new List<WallInfo>().Concat(Wall_1F).Concat(BearingWall.BearingWallList_1F.BaseList.FindAll(item => item.WallType != 10).Distinct()).Distinct().ToList())
                    {
                        var conta = false;
                        foreach (var AllWallItem_c in eachFloorWallList)
                        {
                            if (AllWallItem_c.Equals(AllWallItem))
                            {
                                conta = true;
                                break;
                            }
                        }
                        if (!conta)
                        {
                            eachFloorWallList.Add(AllWallItem);
                        }
                    }

                    //검토 반복문
                    foreach (var EachFloorWall in eachFloorWallList)
                    {
                        var new_p1 = EachFloorWall.LineCoordinate.Item1;
                        var new_p2 = EachFloorWall.LineCoordinate.Item2;

                        if (new_p1.X > new_p2.X || new_p1.Y > new_p2.Y) //길이방향 수정
                        {
                            var temp_p = new_p2;
                            new_p2 = new_p1;
                            new_p1 = temp_p;
                        }
                        //2023.04.27 방향변경
                        WCMath.ChangeRightDirectionLine(ref new_p1, ref new_p2);

                        // Both points start as default V2D values and are filled through ref by
                        // G2.relLL. They are read only when the call returns zero or more.
                        V2D? sameP1 = default(V2D), sameP11 = default(V2D);// 새로 검토하는 라인 P1,P2 와 겹치는 점

                        // A result of zero or more counts as an overlap between the two segments.
                        // Its length and segment are recorded even when one first-floor wall
                        // overlaps several second-floor walls.
                        if (G2.relLL(new_p1, new_p2, root_p1, root_p2, ref sameP1, ref sameP11, 1) >= 0)
                        {
                            sameLenth += V2D.Distance(sameP1.Value, sameP11.Value);
                            sameLdelListZPP.Add(new ZPP(sameP1.Value, sameP11.Value));
                        }
                    }

                    // Adds the length of each second-floor wall once, whether or not it overlapped
                    // anything.
                    allLength += RootWall.WallLength;
                }

                //차이 반환 - SOP - C - E
                var changeListZPP = new List<ZPP>();
                // Here only Distinct is applied, not the Equals scan, so a reversed duplicate of a
                // first-floor wall is processed twice.
                foreach (var RootWall in new List<WallInfo>().Concat(Wall_1F).Concat(BearingWall.BearingWallList_1F.BaseList.FindAll(item => item.WallType != 10).Distinct()))
                {
                    var root_p1 = RootWall.LineCoordinate.Item1;
                    var root_p2 = RootWall.LineCoordinate.Item2;

                    if (root_p1.X > root_p2.X || root_p1.Y > root_p2.Y)
                    {
                        var a = root_p2;
                        root_p2 = root_p1;
                        root_p1 = a;
                    }
                    //2023.04.27 방향변경
                    WCMath.ChangeRightDirectionLine(ref root_p1, ref root_p2);

                    var X1 = new List<ZPP>();
                    // X1 is filled by G2.LdelLaps. Its pieces are kept unless the call returns 2.
                    if ( G2.LdelLaps(new ZPP(root_p1, root_p2), sameLdelListZPP, X1) != 2)
                    {
                        changeListZPP.AddRange(X1);
                    }
                }

                //A 리스트 계산
                var BeforeListZPP = new List<ZPP>();



                // Does the same as the first-floor pass, but for second-floor walls, to build the
                // second-floor list.
                foreach (var RootWall in new List<WallInfo>().Concat(Wall_2F).Concat(BearingWall.BearingWallList_2F.BaseList.FindAll(item => item.WallType != 10).Distinct()))
                {
                    var root_p1 = RootWall.LineCoordinate.Item1;
                    var root_p2 = RootWall.LineCoordinate.Item2;

                    if (root_p1.X > root_p2.X || root_p1.Y > root_p2.Y)
                    {
                        var a = root_p2;
                        root_p2 = root_p1;
                        root_p1 = a;
                    }
                    //2023.04.27 방향변경
                    WCMath.ChangeRightDirectionLine(ref root_p1, ref root_p2);

                    var X1 = new List<ZPP>();
                    if ( G2.LdelLaps(new ZPP(root_p1, root_p2), sameLdelListZPP, X1) != 2)
                    {
                        BeforeListZPP.AddRange(X1);
                    }

                }



                // Gives 0 when the second-floor length is under 0.1, and 100 when the overlap is
                // within 0.1 of the total. Otherwise it gives the plain ratio, so an overlap of
                // 7.5 on a total of 10 gives 75. Nothing limits the value to 100 when overlaps are
                // counted more than once.
                return (allLength < 0.1 ? 0 : Math.Abs(sameLenth - allLength) < 0.1 ? 100 : sameLenth / allLength * 100, sameLdelListZPP, changeListZPP, BeforeListZPP);
            }
        }


        /// <summary>
        /// Holds one wall segment. Two walls are equal when their endpoints match in either order.
        /// </summary>
        public class WallInfo
        {
            /// <summary>
            /// 층
            /// </summary>
            public int FloorNumber { get; set; }
            /// <summary>
            /// 좌표
            /// </summary>
            public (V2D p1, V2D p2) LineCoordinate { get; set; }
            /// <summary>
            /// 벽길이
            /// </summary>
            public double WallLength => V2D.Distance(LineCoordinate.Item1, LineCoordinate.Item2);
            /// <summary>
            /// 중점
            /// </summary>
            internal V2D PM => G2.ppm(LineCoordinate.Item1, LineCoordinate.Item2);
            /// <summary>
            /// 벽체방향 - 원상 오버
            /// </summary>
            internal int WallDirection
            {
                get
                {
                    // Uses a 0.1 tolerance. It returns 1 when the X values nearly match
                    // (vertical), 0 when the Y values nearly match (horizontal), and 2 for any
                    // slanted wall. WallInfoList.Add uses 2 to decide whether to split a wall.
                    if (Math.Abs(LineCoordinate.Item1.X - LineCoordinate.Item2.X) < 0.1)
                        return 1;
                    if (Math.Abs(LineCoordinate.Item1.Y - LineCoordinate.Item2.Y) < 0.1)
                        return 0;


                    return 2;
                }
            }
            /// <summary>
            /// 벽체방향 - 변경 바운딩으로 오버
            /// </summary>
            internal int WallDirection2
            {
                // Like WallDirection, but it splits slanted walls by slope sign. It returns 2 when
                // X and Y change in the same direction, as in (0,0)-(3,4), and 3 when they change
                // in opposite directions, as in (0,4)-(3,0).
                get
                {
                    if (Math.Abs(LineCoordinate.Item1.X - LineCoordinate.Item2.X) < 0.1)
                        return 1;
                    if (Math.Abs(LineCoordinate.Item1.Y - LineCoordinate.Item2.Y) < 0.1)
                        return 0;


                    if ((LineCoordinate.Item1.X - LineCoordinate.Item2.X) < 0 &&
                        (LineCoordinate.Item1.Y - LineCoordinate.Item2.Y) < 0 ||
                        (LineCoordinate.Item1.X - LineCoordinate.Item2.X) > 0 &&
                        (LineCoordinate.Item1.Y - LineCoordinate.Item2.Y) > 0
                        )
                        return 2;

                    return 3;
                }
            }

            /// <summary>
            /// X좌표로부터 중점 거리
            /// </summary>
            internal double RootCoordinateLength_X => V2D.Distance(new V2D(0, 0), new V2D(PM.X, 0)) * (PM.X < 0 ? -1 : 1);

            /// <summary>
            /// Y좌표로부터 중점 거리
            /// </summary>
            internal double RootCoordinateLength_Y => V2D.Distance(new V2D(0, 0), new V2D(0, PM.Y)) * (PM.Y < 0 ? -1 : 1);


            /// <summary>
            /// Compares endpoints with the V2D == operator, first in the same order and then
            /// reversed, so (a,b) equals (b,a).
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is null) return false;
                if (!(obj is WallInfo)) return false;
                if (Object.ReferenceEquals(this, obj)) return true;

                if (LineCoordinate.Item1 == ((WallInfo)obj).LineCoordinate.Item1 && LineCoordinate.Item2 == ((WallInfo)obj).LineCoordinate.Item2)
                    return true;
                if (LineCoordinate.Item1 == ((WallInfo)obj).LineCoordinate.Item2 && LineCoordinate.Item2 == ((WallInfo)obj).LineCoordinate.Item1)
                    return true;
                return false;
            }
            
            /// <summary>
            /// Hashes the ordered tuple, so two walls that are equal because their ends are
            /// reversed can get different hash codes.
            /// </summary>
            public override int GetHashCode() => LineCoordinate.GetHashCode();

            /// <summary>
            /// Two references to the same object, including two nulls, are equal. A single null is
            /// unequal to anything, and everything else goes to Equals.
            /// </summary>
            public static bool operator ==(WallInfo left, WallInfo right)
            {
                if (ReferenceEquals(left, right)) return true;
                if (left is null || right is null) return false;

                return left.Equals(right);
            }

            public static bool operator !=(WallInfo left, WallInfo right) => !(left == right);
        }
        /// <summary>
        /// 벽체 정보 목록
        /// </summary>
        public class WallInfoList<T> : List<T> where T : WallInfo
        {
            /// <summary>
            /// 겹침목록
            /// </summary>
            public List<T> DistinctList { get; private set; } = new List<T>();
            /// <summary>
            /// 입력 벽체 목록
            /// </summary>
            public List<T> BaseList { get; private set; } = new List<T>();
            /// <summary>
            /// 합침 목록
            /// </summary>
            Dictionary<T, T> DistinctMap = new Dictionary<T, T>();


            /// <summary>
            /// 벽체 정보 목록
            /// </summary>
            public WallInfoList()
            {
            }
            /// <summary>
            /// 벽체추가 + 겹침출력
            /// </summary>
            public new void Add(T item)
            {
                // Puts the smaller X first. When the X values are within 0.1 of each other it puts
                // the smaller Y first instead. This changes the caller's item itself.
                if (item.LineCoordinate.Item1.X > item.LineCoordinate.Item2.X ||
                    Math.Abs(item.LineCoordinate.Item1.X - item.LineCoordinate.Item2.X) < 0.1 &&
                    item.LineCoordinate.Item1.Y > item.LineCoordinate.Item2.Y)
                    item.LineCoordinate = (item.LineCoordinate.Item2, item.LineCoordinate.Item1);

                // BaseList keeps the item as given, after the reordering and before any split.
                // DtWall.BeneathRate reads the bearing walls from BaseList.
                BaseList.Add(item);

                // Because Add hides List.Add instead of overriding it, calls made through a
                // List<T> reference skip this reordering and splitting.
                if (item.WallDirection == 2)//기존 wall 정보를 더하고 가로세로로 나눈상황이므로 가로 세로만 추가
                {
                    // Splits a slanted wall at its midpoint into new walls with no floor number
                    // set. For (0,0)-(4,2), the midpoint is (2,1), so this adds the horizontal
                    // (0,1)-(4,1) and the vertical (2,2)-(2,0).
                    var wallInfo1 = new WallInfo()
                    {
                        LineCoordinate = (new V2D(item.LineCoordinate.Item1.x, item.PM.y), new V2D(item.LineCoordinate.Item2.x, item.PM.y))
                    };
                    base.Add((T)wallInfo1);

                    var wallInfo2 = new WallInfo()
                    {
                        LineCoordinate = (new V2D(item.PM.x, item.LineCoordinate.Item2.y), new V2D(item.PM.x, item.LineCoordinate.Item1.y))
                    };
                    base.Add((T)wallInfo2);

                }
                else
                {
                    base.Add((T)item);
                }
            }
        }
    }
}
