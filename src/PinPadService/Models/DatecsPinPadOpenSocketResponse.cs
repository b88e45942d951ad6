/*
 * Parses a Datecs open-socket event, which extends the external-internet layout with a connection
 * type, server IP, port and timeout at fixed offsets, followed by a variable tail. Initialize cuts
 * the payload, then splits that tail into a dictionary keyed by BoricaTransactionEnum, which
 * supplies the APN, user name, password, LAN IP and LAN port. These optional values are cached on
 * first read and default to an empty string or zero when their key is absent. The fixed fields are
 * converted from Data on every read.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class DatecsPinPadOpenSocketResponse : DatecsPinPadExternalInternetResponse, IResponse
  {
    /// <summary>
    /// Set in Initialize either from the tail or as an empty dictionary, so the lazy getters query
    /// it without a null check.
    /// </summary>
    private IDictionary<BoricaTransactionEnum, byte[]> internalData;
    private string serverApn;
    private string serverUserName;
    private string serverPassword;
    private string serverLanIp;
    private int? serverLanPort;

    public DatecsExternalInternetConnectionType ConnectionType
    {
      get
      {
        return (DatecsExternalInternetConnectionType)(int)Data[2].Convert();
      }
    }

    public string IpServerAddress
    {
      get
      {
        // Field 3 spans offsets 3 to 6: four bytes printed in decimal as a dotted address, so
        // bytes 10, 0, 0, 1 give 10.0.0.1.
        return $"{Data[3][0]}.{Data[3][1]}.{Data[3][2]}.{Data[3][3]}";
      }
    }

    public int ServerPort
    {
      get
      {
        return (int)Data[4].Convert();
      }
    }

    public int ServerTimeOut
    {
      get
      {
        return (int)Data[5].Convert();
      }
    }

    public String ServerApn
    {
      get
      {
        // Null means not yet read. An absent key caches an empty string, so the lookup is not
        // repeated.
        if (serverApn == null)
        {
          if (!internalData.ContainsKey(BoricaTransactionEnum.ServerAPN))
          {
            serverApn = string.Empty;
          }
          else
          {
            serverApn = internalData[BoricaTransactionEnum.ServerAPN].GetString();
          }
        }
        return serverApn; 
      }
    }

    public String ServerUserName
    {
      get
      {
        if (serverUserName == null)
        {
          if (!internalData.ContainsKey(BoricaTransactionEnum.ServerUserName))
          {
            serverUserName = string.Empty;
          }
          else
          {
            serverUserName = internalData[BoricaTransactionEnum.ServerUserName].GetString();
          }
        }
        return serverUserName;
      }
    }

    public String ServerPassword
    {
      get
      {
        if (serverPassword == null)
        {
          if (!internalData.ContainsKey(BoricaTransactionEnum.ServerPassword))
          {
            serverPassword = string.Empty;
          }
          else
          {
            serverPassword = internalData[BoricaTransactionEnum.ServerPassword].GetString();
          }
        }
        return serverPassword;
      }
    }

    public String ServerLanIp
    {
      get
      {
        if (serverLanIp == null)
        {
          if (!internalData.ContainsKey(BoricaTransactionEnum.ServerLanIp))
          {
            serverLanIp = string.Empty;
          }
          else
          {
            var lanIpBytes = internalData[BoricaTransactionEnum.ServerLanIp];
            // Formatted like IpServerAddress, so this entry needs at least four bytes.
            serverLanIp = $"{lanIpBytes[0]}.{lanIpBytes[1]}.{lanIpBytes[2]}.{lanIpBytes[3]}";
          }
        }
        return serverLanIp;
      }
    }

    public int ServerLanPort
    {
      get
      {
        // A missing entry caches port 0.
        if (!serverLanPort.HasValue)
        {
          if (!internalData.ContainsKey(BoricaTransactionEnum.ServerLanPort))
          {
            serverLanPort = 0;
          }
          else
          {
            serverLanPort = (int)internalData[BoricaTransactionEnum.ServerLanPort].Convert();
          }
        }
        return serverLanPort.Value; 
      }
    }

    /// <summary>
    /// One byte each for subevent, socket ID and connection type, four for the IP, two each for
    /// port and timeout, and everything from offset 11 on for the tagged tail.
    /// </summary>
    protected override int[] Ranges { get => new int[] { 0, 1, 2, 3, 7, 9, 11}; }

    protected override void Initialize(byte[] response)
    {
      base.Initialize(response);
      // Data has one slot per offset, seven here, so index 6 is the variable tail split into
      // tagged entries.
      if (Data.Length > 6)
      {
        internalData = Data[6].Split();
      }
      else
      {
        internalData = new Dictionary<BoricaTransactionEnum, byte[]>();
      }
    }
  }
}
