/*
 * Link-rate values sit in a byte's upper four bits in steps of 16, which Fixed_Rate_Link_Mask
 * (0xF0) selects.
 */
namespace RENRILIA.EDIDEditor.Model
{
    public enum Max_FRL_Rate
    {
        No_Fixed_Rate_Link = 0,
        _3_Gbps_3_Lane = 16,
        _6_Gbps_3_Lane = 32,
        _6_Gbps_4_Lane = 48,
        _8_Gbps_4_Lane = 64,
        _10_Gbps_4_Lane = 80,
        _12_Gbps_4_Lane = 96,
        Fixed_Rate_Link_Mask = 0xF0
    }
}
