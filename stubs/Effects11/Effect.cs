// Stand-in for the Direct3D Effects11 wrapper of SharpDX.Direct3D11 (Effect, EffectTechnique,
// EffectPass, EffectConstantBuffer), which the SharpDX.Direct3D11 package no longer ships.
// Only the members the drawing code calls are here. The effect is built from an fx_5_0 blob
// (ShaderBytecode.Compile(source, "fx_5_0")): each technique's passes are found by name and the
// vertex and pixel shaders compiled inline in each pass are taken out and created on the device.
// Pass states (blend, rasterizer, depth) and annotations are not read: the drawing code sets its
// own blend state, and the shader file uses none of them.
using System;
using System.Collections.Generic;
using System.Text;
using SharpDX.D3DCompiler;

namespace SharpDX.Direct3D11
{
    public class Effect : IDisposable
    {
        readonly Device device;
        readonly byte[] blob;
        readonly int unstructured;      // where the unstructured (strings, shaders) region starts
        readonly int structured;        // where the structured (variables, techniques) region starts
        readonly Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();
        readonly Dictionary<string, EffectConstantBuffer> constantBuffers = new Dictionary<string, EffectConstantBuffer>();

        public Effect(Device device, byte[] effectByteCode)
        {
            this.device = device;
            blob = effectByteCode ?? throw new ArgumentNullException(nameof(effectByteCode));
            // fx_4_x headers hold 19 counters, fx_5_0 (tag 0xFEFF2001) 5 more.
            uint tag = U32(0);
            unstructured = tag == 0xFEFF2001 ? 24 * 4 : 19 * 4;
            structured = unstructured + (int)U32(8 * 4);
            if (structured > blob.Length)
                throw new ArgumentException("not an effect blob", nameof(effectByteCode));
        }

        /// <summary>
        /// Techniques that are found are cached by name. A name the blob does not hold throws
        /// ArgumentException in this stub, while in Effects11 the lookup gives a technique whose
        /// IsValid is false.
        /// </summary>
        public EffectTechnique GetTechniqueByName(string name)
        {
            if (!techniques.TryGetValue(name, out var t))
            {
                t = LoadTechnique(name);
                techniques[name] = t;
            }
            return t;
        }

        /// <summary>
        /// Any name gets an entry here, even one the effect does not declare, and the entry only
        /// keeps the Buffer given to SetConstantBuffer. Effects11 gives an invalid variable for an
        /// undeclared name.
        /// </summary>
        public EffectConstantBuffer GetConstantBufferByName(string name)
        {
            if (!constantBuffers.TryGetValue(name, out var cb))
            {
                cb = new EffectConstantBuffer(name);
                constantBuffers[name] = cb;
            }
            return cb;
        }

        internal IEnumerable<EffectConstantBuffer> ConstantBuffers => constantBuffers.Values;

        public void Dispose()
        {
            foreach (var t in techniques.Values)
                t.Dispose();
            techniques.Clear();
        }

        uint U32(int at) => BitConverter.ToUInt32(blob, at);

        string StringAt(uint offset)
        {
            int at = unstructured + (int)offset;
            if (at < unstructured || at >= structured) return null;
            int end = Array.IndexOf(blob, (byte)0, at, structured - at);
            if (end < 0) return null;
            return Encoding.ASCII.GetString(blob, at, end - at);
        }

        // A technique is written as { oName, cPasses, cAnnotations } followed by its passes, each
        // { oName, cAssignments, cAnnotations } and then cAssignments × { iState, Index, Type, oInitializer }.
        EffectTechnique LoadTechnique(string name)
        {
            for (int at = structured; at + 12 <= blob.Length; at += 4)
            {
                if (StringAt(U32(at)) != name) continue;
                uint cPasses = U32(at + 4);
                if (cPasses == 0 || cPasses > 64 || U32(at + 8) != 0) continue;
                var passes = new List<EffectPass>();
                int p = at + 12;
                for (int i = 0; i < cPasses && p + 12 <= blob.Length; ++i)
                {
                    string passName = StringAt(U32(p));
                    uint cAssign = U32(p + 4);
                    if (passName == null || U32(p + 8) != 0 || p + 12 + cAssign * 16 > blob.Length) break;
                    byte[] vs = null, ps = null;
                    for (int a = 0; a < cAssign; ++a)
                    {
                        byte[] code = InlineShader(U32(p + 12 + a * 16 + 12));
                        if (code == null) continue;
                        switch (ProgramType(code))
                        {
                            case 0: ps = code; break;
                            case 1: vs = code; break;
                        }
                    }
                    passes.Add(new EffectPass(this, device, passName, vs, ps));
                    p += 12 + (int)cAssign * 16;
                }
                if (passes.Count == cPasses)
                    return new EffectTechnique(passes);
            }
            throw new ArgumentException("technique not found: " + name, nameof(name));
        }

        // An inline shader initializer starts with the offset of [size][DXBC bytes].
        byte[] InlineShader(uint oInitializer)
        {
            int at = unstructured + (int)oInitializer;
            if (oInitializer == 0 || at + 4 > structured) return null;
            int code = unstructured + (int)U32(at);
            if (code + 8 > structured) return null;
            int size = (int)U32(code);
            if (size < 32 || code + 4 + size > structured || Encoding.ASCII.GetString(blob, code + 4, 4) != "DXBC") return null;
            var bytes = new byte[size];
            System.Buffer.BlockCopy(blob, code + 4, bytes, 0, size);
            return bytes;
        }

        // The program type sits in the top 16 bits of the first token of the SHDR/SHEX chunk
        // (0 pixel, 1 vertex, 2 geometry, ...).
        static int ProgramType(byte[] dxbc)
        {
            int chunks = BitConverter.ToInt32(dxbc, 28);
            for (int i = 0; i < chunks; ++i)
            {
                int c = BitConverter.ToInt32(dxbc, 32 + i * 4);
                string fourCC = Encoding.ASCII.GetString(dxbc, c, 4);
                if (fourCC == "SHDR" || fourCC == "SHEX")
                    return (int)(BitConverter.ToUInt32(dxbc, c + 8) >> 16);
            }
            return -1;
        }
    }

    public class EffectTechnique : IDisposable
    {
        readonly List<EffectPass> passes;

        internal EffectTechnique(List<EffectPass> passes)
        {
            this.passes = passes;
            Description = new EffectTechniqueDescription { PassCount = passes.Count };
        }

        public EffectTechniqueDescription Description { get; }

        public EffectPass GetPassByName(string name)
        {
            foreach (var p in passes)
                if (p.Description.Name == name) return p;
            throw new ArgumentException("pass not found: " + name, nameof(name));
        }

        public void Dispose()
        {
            foreach (var p in passes)
                p.Dispose();
        }
    }

    /// <summary>
    /// Holds only PassCount, while the SharpDX description also carries the technique's name and
    /// annotation count.
    /// </summary>
    public struct EffectTechniqueDescription
    {
        public int PassCount;
    }

    public class EffectPass : IDisposable
    {
        readonly Effect effect;
        VertexShader vertexShader;
        PixelShader pixelShader;
        readonly byte[] vsCode, psCode;

        internal EffectPass(Effect effect, Device device, string name, byte[] vs, byte[] ps)
        {
            this.effect = effect;
            vsCode = vs;
            psCode = ps;
            if (vs != null) vertexShader = new VertexShader(device, vs);
            if (ps != null) pixelShader = new PixelShader(device, ps);
            Description = new EffectPassDescription
            {
                Name = name,
                Signature = vs != null ? ShaderSignature.GetInputSignature(vs) : null
            };
        }

        public EffectPassDescription Description { get; }

        /// <summary>
        /// Sets only the vertex and pixel shaders, clears the geometry shader and binds each set
        /// constant buffer at the slot found by reflecting the shader. Hull, domain and compute
        /// shaders, textures and samplers are left untouched, whereas an Effects11 pass sets every
        /// stage and the resources its variables hold.
        /// </summary>
        public void Apply(DeviceContext context)
        {
            context.VertexShader.Set(vertexShader);
            context.GeometryShader.Set(null);
            context.PixelShader.Set(pixelShader);
            foreach (var cb in effect.ConstantBuffers)
            {
                if (cb.Buffer == null) continue;
                int vsSlot = BindPoint(vsCode, cb.Name);
                if (vsSlot >= 0) context.VertexShader.SetConstantBuffer(vsSlot, cb.Buffer);
                int psSlot = BindPoint(psCode, cb.Name);
                if (psSlot >= 0) context.PixelShader.SetConstantBuffer(psSlot, cb.Buffer);
            }
        }

        readonly Dictionary<string, int> slots = new Dictionary<string, int>();
        int BindPoint(byte[] code, string name)
        {
            if (code == null) return -1;
            string key = (code == vsCode ? "vs:" : "ps:") + name;
            if (!slots.TryGetValue(key, out int slot))
            {
                slot = -1;
                using (var reflection = new ShaderReflection(code))
                {
                    for (int i = 0; i < reflection.Description.BoundResources; ++i)
                    {
                        var d = reflection.GetResourceBindingDescription(i);
                        if (d.Type == ShaderInputType.ConstantBuffer && d.Name == name) slot = d.BindPoint;
                    }
                }
                slots[key] = slot;
            }
            return slot;
        }

        public void Dispose()
        {
            Utilities.Dispose(ref vertexShader);
            Utilities.Dispose(ref pixelShader);
        }
    }

    public struct EffectPassDescription
    {
        public string Name;
        public ShaderSignature Signature;
    }

    public class EffectConstantBuffer
    {
        internal EffectConstantBuffer(string name) { Name = name; }
        internal string Name { get; }
        internal Buffer Buffer { get; private set; }

        public void SetConstantBuffer(Buffer constantBuffer) { Buffer = constantBuffer; }
    }
}
