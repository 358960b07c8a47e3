namespace SyneTia.ViewModel
{
    /// <summary>
    /// 打印单证标志: the kinds PrintDataViewModel.CheckCurrentTable sets per certificate report; their names are the keys
    /// under which each kind's QR code is stored (CertificationCollectingQuery.GetEwmcode / UpdEwmcode). Written from that
    /// caller: it stands nowhere in the repository.
    /// </summary>
    public enum PrintDZflag
    {
        Common,
        AnimalRelease,
        Exemption,
        ExemptionDetail,
        ExemptionOff,
        ProcessingOfMaterials,
        Manufacturing,
        ManufacturingOff,
        Cbg,
        CbgAnimal,
        NoEpidemicDisease
    }
}
