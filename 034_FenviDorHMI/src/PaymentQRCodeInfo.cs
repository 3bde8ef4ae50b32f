using FenviDor.Model;

namespace FenviDor.HMI {
    /// <summary>
    /// 支付中心二维码的信息
    /// </summary>
	public class PaymentQRCodeInfo : XmlModelBase<PaymentQRCodeInfo>
    {
    }
}
