// ObdaTro 3D effect (compiled as fx_5_0 by Common.CompleShader).
// ConstantBuffer follows STConstantBuffer3D field by field; the matrices arrive transposed
// (CallbackParam3D.Flush), so row vectors are multiplied from the left.

cbuffer ConstantBuffer : register(b0)
{
    float4x4 matrixScale;
    float4x4 matrixRotate;
    float4x4 matrixWorld;
    float4x4 matrixRHProj;
    float4x4 matrixRHView;
    float4 col;
    float4 vLHLight;     // direction the light travels (eye to fixation point)
};

Texture2D texSeal : register(t0);
SamplerState samplerSeal : register(s0);

struct VS_CUBE_IN
{
    float4 pos : POSITION;
    float4 normal : NORMAL;
};

struct VS_CUBE_OUT
{
    float4 pos : SV_POSITION;
    float3 normal : NORMAL;
};

struct VS_SEAL_IN
{
    float4 pos : POSITION;
    float4 normal : NORMAL;
    float2 tex : TEXCOORD0;
};

struct VS_SEAL_OUT
{
    float4 pos : SV_POSITION;
    float2 tex : TEXCOORD0;
};

float4 ToWorld(float4 p)
{
    return mul(mul(mul(p, matrixScale), matrixRotate), matrixWorld);
}

float4 ToScreen(float4 w)
{
    return mul(mul(w, matrixRHView), matrixRHProj);
}

VS_CUBE_OUT VS_Cube(VS_CUBE_IN input)
{
    VS_CUBE_OUT output;
    output.pos = ToScreen(ToWorld(float4(input.pos.xyz, 1.0f)));
    output.normal = normalize(ToWorld(float4(input.normal.xyz, 0.0f)).xyz);
    return output;
}

// Shade of a face: a quarter of ambient light plus the light falling on it (guessed mix).
float Shade(float lit)
{
    return 0.25f + 0.75f * saturate(lit);
}

// P0: both sides lit alike (the far faces of a see-through body, drawn first); guessed, the code only names P0/P1.
float4 PS_CubeBothSides(VS_CUBE_OUT input) : SV_Target
{
    float lit = abs(dot(normalize(input.normal), -normalize(vLHLight.xyz)));
    return float4(col.rgb * Shade(lit), col.a);
}

// P1: the lit side only.
float4 PS_Cube(VS_CUBE_OUT input) : SV_Target
{
    float lit = dot(normalize(input.normal), -normalize(vLHLight.xyz));
    return float4(col.rgb * Shade(lit), col.a);
}

VS_SEAL_OUT VS_Seal(VS_SEAL_IN input)
{
    VS_SEAL_OUT output;
    output.pos = ToScreen(ToWorld(float4(input.pos.xyz, 1.0f)));
    output.tex = input.tex;
    return output;
}

// The text bitmap carries its own colour, with a clear background. DrawGeoTextSeal uploads the
// GDI+ 32bpp ARGB bytes (B, G, R, A in memory) into an R8G8B8A8 texture, so red and blue are
// swapped back here.
float4 PS_Seal(VS_SEAL_OUT input) : SV_Target
{
    return texSeal.Sample(samplerSeal, input.tex).bgra;
}

technique11 TechniqueCube
{
    pass P0
    {
        SetVertexShader(CompileShader(vs_4_0, VS_Cube()));
        SetPixelShader(CompileShader(ps_4_0, PS_CubeBothSides()));
    }
    pass P1
    {
        SetVertexShader(CompileShader(vs_4_0, VS_Cube()));
        SetPixelShader(CompileShader(ps_4_0, PS_Cube()));
    }
}

technique11 TexturePlane
{
    pass PA0
    {
        SetVertexShader(CompileShader(vs_4_0, VS_Seal()));
        SetPixelShader(CompileShader(ps_4_0, PS_Seal()));
    }
}
