/*
 * Holds pillars per floor as PillarInfo entries whose equality depends on position alone. List
 * searches and hash-based sets therefore treat two pillars at the same position as one, whatever
 * their floor number or ThroughLv.
 */
using System;
using System.Collections.Generic;

namespace WallamountCalc.MakeBearingWall
{
    public class DtPillar
    {
        public List<PillarInfo> Pillar_1F { get; set; }
        public List<PillarInfo> Pillar_2F { get; set; }

        public DtPillar()
        {
        }

        public class PillarInfo
        {
            /// <summary>
            /// All three values are set only here or through the public setters; nothing is
            /// checked.
            /// </summary>
            public PillarInfo(int FloorNumber, CG.V2D Position, int ThroughLv)
            {
                this.FloorNumber = FloorNumber;
                this.Position = Position;
                this.ThroughLv = ThroughLv;
            }

            public int FloorNumber { get; set; }
            public CG.V2D Position { get; set; }
            public int ThroughLv { get; set; }

            /// <summary>
            /// FloorNumber and ThroughLv play no part in equality, so pillars on different floors
            /// at the same position compare equal.
            /// </summary>
            public override bool Equals(Object obj)
            {
                if (obj == null)
                    return false;
                if (obj == this)
                    return true;

                if (((PillarInfo)obj).Position == this.Position)
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// The hash averages the coordinate hashes, so positions (a, b) and (b, a) get the same
            /// hash; that is allowed, because only equal positions need equal hashes.
            /// </summary>
            public override int GetHashCode()
            {
                return (this.Position.x.GetHashCode() + this.Position.y.GetHashCode()) / 2;
            }
        }
    }
}
