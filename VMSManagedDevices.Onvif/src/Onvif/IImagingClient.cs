/*
 * Declares the imaging and rule-engine calls that OnvifClient makes through version-neutral
 * interfaces. The imaging service is used as IImagingClient. A 1.0 or 2.0 rule engine client is
 * chosen by the analytics service version and used as IRuleEngineClient. Every call takes the
 * device Context.
 */
using VMSManagedDevices.Wcf.MessageContracts.Onvif;

namespace VMSManagedDevices.Onvif
{
    internal interface IImagingClient
    {
        MoveOptions GetMoveOptions(string videoSourceToken, Context context);

        void Move(string videoSourceToken, FocusMove focusMove, Context context);

        void Stop(string videoSourceToken, Context context);

        void SetAutoFocusMode(string videoSourceToken, AutoFocusMode autoFocusMode, Context context);

        ImagingOptions20 GetOptions(string videoSourceToken, Context context);

        ImagingSettings20 GetImagingSettings(string videoSourceToken, Context context);

        void SetImagingSettings(string videoSourceToken, ImagingSettings20 imagingSettings, bool forcePersistence, Context context);
    }

    internal interface IRuleEngineClient
    {
        SupportedRules GetSupportedRules(string configurationToken, Context context);

        /// <summary>
        /// OnvifClient treats a null result as no rules.
        /// </summary>
        Config[] GetRules(string configurationToken, Context context);
    }
}
