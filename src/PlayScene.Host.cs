/*
 * Sums the charge of every seated host at a table, raising each host's base ChargePrice by 10% per
 * level above 1.
 */
using UnityEngine;
using UniLinq;

public partial class PlayScene
{
    //===============================================================
    // calcHostChargePrice（ホストのチャージ料金を計算）
    //===============================================================
    private int calcHostChargePrice (int _listID)
    {
        int _price = 0;

        // チャージ料金を計算
        ServiceState _serviceState = this.getServiceState (_listID);
        foreach (ServiceData _data in _serviceState.listSeviceData) {
            // hostのChargeを参照
            HostData _host = AppDataManager.IS.ListHost.FirstOrDefault (_hostData => _data.HostID == _hostData.ID);
            if (_host != null) {
                // The level bonus is floored per host: ChargePrice 5,000 at Lv 3 gives 5,000 +
                // floor(5,000 × 0.2) = 6,000. Entries whose HostID matches no host add nothing.
                _price += _host.ChargePrice + Mathf.FloorToInt (_host.ChargePrice * ((_host.Lv - 1) / 10f));
            }
        }

        return _price;
    }
}
