using UnityEngine;
using System.Web;

using JsonFx.Json;

using COMMON;

using SERVER;
using SERVER.DATACONVERTERDECRYPT;

using UI;

using NCMB;
using NCMB.Internal;
using NCMB.Internal.Json;
using SERVER.API;
using SERVER.DATACONVERTERENCRYPT;
using SERVER.DATACONVERTERDECRYPT;
using SERVER.MESSAGEMANAGER;

using GOBrowser;
using CommonWebView;
using Data;
using EventCommon;

using Coffee.UIEffects;

using BInGo;
