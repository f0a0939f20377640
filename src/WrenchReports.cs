// The maker's report library; TransPrint imports its namespace and uses none of its types.
namespace WrenchReports { }
