/*
 * Answers whether the guest with the given ID at the given table has a host, by reading that
 * ServiceData's HostID, where 0 means none.
 */
using UnityEngine;

public partial class PlayScene
{
    //===============================================================
    // ChkHostSeating
    //===============================================================
    public bool ChkHostSeating (int _listID, int _guestID)
    {
        ServiceData _serviceData = getServiceData (_listID, _guestID);
        if (_serviceData.HostID == 0) {
            return false;
        }
        return true;
    }
}
