using System.Web;
using COMMON;
using DWONLOAD;
using SERVER;
