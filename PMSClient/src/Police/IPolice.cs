/*
 * Contract for finding guests by room number and check-in time.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Police
{
   public interface IPolice
    {
        List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime);

    }
}
