/*
 * Produces a PS Form 5630 scan form as a PDF stream from an Efn. GenerateScanForm loads the
 * enabled USPS service types as a type-to-description lookup and has WebScanFormUtility turn the
 * Efn into a header and form bodies. It then fills the built-in ZPL template with the first body
 * and passes the resulting ZPL to the label generator for PDF rendering. Filling works by
 * reflection: each public property of the value object built by ScanFormUtility replaces the
 * matching {PropertyName} placeholder in the template text, so placeholder names and property
 * names must stay in step.
 */
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using DaldeZoCore.LabelExtensions.Interfaces;
using DaldeZoCore.ParcelPrepExtensions.Models.ScanForm;
using DaldeZoCore.ParcelPrepExtensions.Utilities;
using Neodynamic.SDK.ZPLPrinter;
using ParcelPrep.Web.Domain.Utilities;

namespace ParcelPrep.Web.Domain.Processor;
public class ScanFormProcessor : IScanFormProcessor
{
    private readonly ILabelGeneratorService labelGeneratorService;
    private readonly IServiceTypeRepository serviceTypeRepository;
    public ScanFormProcessor(ILabelGeneratorService labelGeneratorService, IServiceTypeRepository serviceTypeRepository)
    {
        this.labelGeneratorService = labelGeneratorService;
        this.serviceTypeRepository = serviceTypeRepository;
    }

    /// <summary>
    /// Type and Description are read with the null-forgiving operator. A null Type makes
    /// ToDictionary throw, as does the same Type appearing twice among the enabled entries. This
    /// method has no try/catch, so such exceptions reach the caller.
    /// </summary>
    public async Task<Stream> GenerateScanForm(Efn efn)
    {
        var serviceTypeDictionary = (await serviceTypeRepository.GetEnabledUspsServiceTypes())
            .ToDictionary(st => st.Type!, st => st.Description!);

        // The service type lookup is passed only to the body builder; the header is built from the
        // Efn alone.
        var scanFormData = WebScanFormUtility.GenerateScanFormDataFromEfn(efn, serviceTypeDictionary);
        var scanFormHeader = WebScanFormUtility.GenerateScanFormHeader(efn);

        // Only the first form body is rendered, and any further bodies are left out of the output.
        // First throws InvalidOperationException if ScanFormBodies is empty.
        return labelGeneratorService.GenerateScanFormAsync(BuildStandardScanFormFromTemplate(scanFormHeader, scanFormData.ScanFormBodies.First()), RenderOutputFormat.PDF);
    }

    /// <summary>
    /// Uses the built-in template. The three-argument overload lets a caller supply a different ZPL
    /// template with the same placeholders.
    /// </summary>
    public string BuildStandardScanFormFromTemplate(ScanFormHeader scanFormHeader, ScanFormBody scanFormBody)
    {
        var scanFormZplTemplate = GetStandardScanFormZplTemplate();
        return BuildStandardScanFormFromTemplate(scanFormHeader, scanFormBody, scanFormZplTemplate);
    }

    /// <summary>
    /// Works by plain text substitution. Each property's string value replaces every occurrence of
    /// its braced name; for example, a ShipmentDate value X turns ^FD{ShipmentDate}^FS into
    /// ^FDX^FS. Placeholders with no matching property stay in the output as literal text, and
    /// properties with no placeholder have no effect.
    /// </summary>
    public string BuildStandardScanFormFromTemplate(ScanFormHeader scanFormHeader, ScanFormBody scanFormBody, string scanFormZplTemplate)
    {
        var scanFormValues = ScanFormUtility.GenerateScanFormValues(scanFormHeader, scanFormBody);

        // GetProperties() returns the public properties, both instance and static, with no
        // guaranteed order. That order sets the sequence of replacements.
        foreach (var property in scanFormValues.GetType().GetProperties())
        {
            // Because of the null-forgiving operator, a null property value throws
            // NullReferenceException here, so every property must hold a value. An empty string
            // simply leaves that field blank. Replace compares ordinally and case-sensitively, so
            // a placeholder must match its property name exactly.
            scanFormZplTemplate = scanFormZplTemplate.Replace("{" + property.Name + "}", property.GetValue(scanFormValues)!.ToString());
        }
        return scanFormZplTemplate;
    }

    /// <summary>
    /// Returns the standard template as a raw string literal. The indentation up to the closing
    /// quotes is stripped from each line. Its placeholders are ShipmentDate, the ShippedFrom
    /// fields, TypeOfMail1 to 6, Volume1 to 6, TotalVolume, ElectronicFileNumber and
    /// FormatedElectronicFileNumber, so at most six mail-type rows can be printed.
    /// </summary>
    private static string GetStandardScanFormZplTemplate()
    {
        // ^XA and ^XZ open and close the label. ^FOx,y sets each field origin in dots, ^A0,h,w
        // picks the scalable font at that height and width, and ^FD...^FS holds field data.
        // ^GBw,h,t draws boxes, with width-1 or height-1 boxes forming the underlines and table
        // rules. ^GFA embeds a graphic as ASCII hex. ^LRY reverse-prints later fields, which makes
        // the headings over the 30-dot-thick bars at y 200 and 1120 show light on dark. ^BY5,2,225
        // with ^BCN,,N,N,,A prints ElectronicFileNumber as a Code 128 barcode without its own text
        // line; the readable number is the separate field below it.
        return """
            ^XA

                ^FO50,120^GFA,4161,4161,57,,::::K0gHFEI03F8007F1FF001F87F3KFC7JFC7IFEK07IF3KFC1FE07KF9KF01IF8,L07gFCI07FI07F1FF003F8FE3KFC7JFCKF8I01JF3KFC1FE07KF9KF0JF8,M07YFCI07FI07F1FF803F0FE3KFCKF8KFEI03JF7KF83FF0LF1KF1JF8,N07XFCI07FI07E1FF803F0FE7KF8KF8LFI07IFE7KF87FF0LF1KF3JF8,O07WFCI07FI0FE3FF803F0FE7KF8KF8LFI0JFE7KF87FF0LF3JFE7JF8,P07VFCI07EI0FE3FFC03F0FC007F800FEJ0FE01FF800FFK07FI0IFI0FE003F8I07F8,Q07UF8I0FEI0FE3FFC07F1FC007FI0FCI01FC007F800FCK07FI0IFI0FE003F8I07F,R07TF8I0FEI0FC3FFC07E1FC007F001FCI01FC003F800FCK07F001FDFI0FE003F8I07F,S07SF8I0FE001FC3FFE07E1FC007F001FCI01FC001FC00FEK07F003F9FI0FC003FJ07F,T03RF8I0FE001FC7EFE07E1FC007F001FCI01F8001FC00FFK07E003F9F801FC007FJ07F8,U03QF8I0FC001FC7EFE07E1F800FE001F8I01F8001FC00FF8J0FE007F1F801FC007FJ03FC,V03PFI01FC001FC7E7F0FE3F800FE003F8I03F8001FC007FCJ0FE007F1F801FC007FJ03FE,W03OFI01FC001F87E7F0FC3F800FE003JF83F8001F8003FEJ0FE00FE1F801FC007JF01FF,X03NFI01FC003F87E7F0FC3F800FE003JF83F8001F8001FFJ0FE00FC1F801F8007IFE00FF8,Y03MFI01FC003F8FE3F0FC3F800FC003JF83FI03F8I0FF8I0FC01FC1F803F800JFE007FC,g03LFI03F8003F8FC3F8FC7F001FC003JF87FI03F8I07FC001FC03F80F803F800JFE003FE,I03TF800KFEI03F8003F8FC3F9FC7F001FC007FJ07FI03F8I03FE001FC03F80FC03F800FEK01FF,I03UFE03JFEI03F8003F0FC1F9F87F001FC007FJ07FI07FJ01FF001FC07F00FC03F800FCL07F8,I03VFC3JFEI03F8007F1FC1FDF87F001FC007FJ07FI07FK0FF001FC07E00FC03FI0FCL03FC,I07WFI07FEI03F8007F1FC1FDF87E001F8007FJ07EI0FFK07F803F80FE00FC07F001FCL01FC,I07WF8003FCI03F8007F1F80IF8FE003F8007EJ07E001FEK03F803F81FC00FC07F001FCL01FC,I07MF8N07IF3FCI03F800FE1F80IF8FE003F800FEJ0FE003FCK03F803F81FC00FC07F001FCL01FC,I07MFCN0JF3FCI03F801FE1F80IF0FE003F800FEJ0FE00FFCK07F803F83F800FC07F001F8L01FC,I07MFCM07JFBFCI03FC03FE3F807FF0FE003F800FE9F68FEAIF800174FF803F03F0F0FC0FE003FCC7E3C1FFC,I0NFCL01FC0073FCI03FE0FFC3F807FF0FC003FI0KF8LFI0KF007F07F1IFE0FE003JFE7JFC,I0NFEQ073F8I03KF83F007FF1FC007FI0KF9KFEI0KF007F07E3IFE0FE003JFE7JF8,I0NFEQ073F8I01KF03F003FE1FC007F001KF1KF8I0JFE007F0FE3IFE0FE003JFE7JF,I0NFEQ067F8J0JFE03F003FE1FC007F001KF1JFEI01JF8007F1FC7IFE0FC003JFE7IFC,I0OFO07C67F8J07IF807F003FE1FC007F001KF1JFJ01IFEI07F1FCJFE1FC007JFEJF,001OFN0FFECFF8K0FFC,001OFL01IFC1FF,001OF8K0FFE001FF,001OF8J0FFEI03FFI01iVFC,001OF8I07FFJ0IF,003OFC003FFJ07IF,003OFC01FF8I03IFEiQ01FC,003OFE0FFCJ0JFEI03IFEI03FFCI07FFE7KF81FE003F8L0IFC3JFE3IFE1FCI07F7F001IF1KF,003OFE3FFJ03JFEI03JF800JF003IFE7KF83FE003F8K07IFC3JFE7JF8FCI0FE7F00JF1KF,007OFEFF8I01KFEI03JF803JF807IFE7KF83FE003F8K0JFC7JFC7JFCFCI0FE7F01JF1KF,007QFCJ07KFEI03JFC07JFC0JFE7KF07FE003FK01JFC7JFC7JFCFC001FCFE07JF1KF,007QFJ03LFCI07JFC0KFE0JFELF0FFE003FK01JFC7JFC7JFCFE001FCFE0FFE033KF,007PF8I01MFCI07F03FE1FF01FE1FEK07FI0IF007FK03FCI07FJ07F01FEFE003F8FE1FFI03F8,007OFEJ07MFCI07F00FE3FC007F1FCK0FE001IF007FK03F8I07EJ0FE00FEFE007F0FE3FCI03F8,00PF8I03NFCI07F00FE7F8003F1FCK0FE001FBF007FK03F8I0FEJ0FE00FE7E007F0FC3F8I03F8,00OFCJ0OF8I0FE00FE7FI03F1FCK0FE003FBF007FK03F8I0FEJ0FE00FC7E00FE1FC7FJ03F,00OFJ07OF8I0FE00FEFEI03F9FEK0FE007F3F007EK01FCI0FEJ0FE00FC7E00FE1FCFEJ07F,00NFCI01PF8I0FE00FCFEI03F8FFK0FC007F3F00FEK01FEI0FCJ0FC01FC7E01FC1FCFEJ07F,00NFJ0QF8I0FE01FDFCI03F87F8I01FC00FE1F00FEL0FFI0FEI01FC03FC7F01F81FCFCJ07F008,01MFCI03QF8I0FE03F9FCI03F87FCI01FC00FE1F80FEL0FF801JFC1FC0FF83F03F81F9FCJ07JF,01LFEI01RFI01FC07F9F8I03F83FEI01FC01FC1F80FCL07FC01JFC1FDIF03F03F03F9FCJ07JF,01LF8I0SFI01FD7FF1F8I03F80FFI01FC01F81F80FCL01FE01JFC1FCFFE03F07F03F9F8J0JFE,01KFEI03SFI01FDFFE3F8I03F00FF8001F803F81F81FCM0FF01JFC1F8FF803F07E03FBF8J0JFE,01KF8001TFI01FDFF83F8I03F003FC003F807F01F81FCM07F83F8I03F8FE003F8FC03F9F8J0FE,03JFEI07TFI01F9FE03F8I03F001FE003F807F01F81FCM03FC3F8I03F87E003F9FC03F3F8J0FC,03JF8003TFEI03F8I03F8I07FI0FF003F80FE00F81F8M01FE3F8I03F87F001F9F807F3FCJ0FC,03IFEI0UFEI03F8I03F8I07EI07F003F80FC00FC3F8N0FE3F8I03F87F001FBF807F1FCI01FC,03IF8007UFEI03F8I01FCI0FEI07F803F01FC00FC3F8N0FF3FJ03F03F001FBF007F1FCI01FC,07FFE003VFEI03F8I01FC001FCI07F807F03F800FC3F8N0FF7FJ07F03F801IF007F1FEI01FC,07FF800WFEI03FJ01FE003FCI07F007F03F800FC3F8N0FE7FJ07F03F801FFE00FE1FFI01F8,07FE007WFCI07FK0FF007F8EEBFF007F07F1EEFC3F9F38012D1FE7F55EC7F01F801FFC00FE0FFE073FDFFE,07F801XFCI07FK0FFC3FF0KF007E07E3IFC7JF803JFE7JFC7E01FC00FFC00FE07JF3JFE,07E00YFCI07FK07JFE1JFE00FE0FE3IFC7JF803JFC7JFCFE01FC00FF800FE03JF3JFE2A,0F803YFCI07FK03JFC1JFC00FE0FC7IFC7JF003JF8KF8FE01FC00FF800FC01JF3JFE2A,0E01gFCI07EK01JF01JFI0FE1FC7IFE7JF003IFE0KF8FE00FC00FF001FC00JF3JFE26,080gGF8I0FEL07FFC01IFCI0FE3F8JFE7JF003IF80KF8FE00FE00FE001FC001FFC7JFE,gW0FE,,:^FS

                ^FO1170,100^A0,50,55^FDShipment Confirmation^FS
                ^FO1270,150^A0,50,55^FDAcceptance Notice^FS

                ^LRY

                ^FO50,200^GB1625,30,30^FS
                ^FO52,203^A0,25,25^FDA. Mailer Action^FS

                ^FO1100,250^A0,25,25^FDShipment Date:^FS
                ^FO1290,250^A0,25,25^FD{ShipmentDate}^FS
                ^FO1285,275^GB390,1,1^FS

                ^FO1110,290^A0,25,25^FDShipped From:^FS

                ^FO1180,330^A0,25,25^FDName^FS
                ^FO1265,330^A0,25,25^FD{ShippedFromName}^FS
                ^FO1265,353^GB410,1,1^FS

                ^FO1156,370^A0,25,25^FDAddress^FS
                ^FO1265,370^A0,25,25^FD{ShippedFromAddress}^FS
                ^FO1265,393^GB410,1,1^FS

                ^FO1207,410^A0,25,25^FDCity^FS
                ^FO1265,410^A0,25,25^FD{ShippedFromCity}^FS
                ^FO1265,433^GB410,1,1^FS

                ^FO1193,450^A0,25,25^FDState^FS
                ^FO1265,450^A0,25,25^FD{ShippedFromState}^FS
                ^FO1265,473^GB80,1,1^FS

                ^FO1350,450^A0,25,25^FDZip^FS
                ^FO1420,453^A0,25,25^FD{ShippedFromFullZip}^FS
                ^FO1420,473^GB255,1,1^FS

                ^FO50,240^A0,25,25^FDNote To Mailer:^FS

                ^FO220,240^A0,25,25^FDThe labels and volume associated to this form^FS
                ^FO50,270^A0,25,25^FDonline, must match the labeled packages being presented to the^FS
                ^FO50,300^A0,25,25^FDUSPS employee with this form.^FS

                ^FO850,520^GB1,469,1^FS
                ^FO450,535^A0,25,25^FDType of Mail^FS
                ^FO1050,535^A0,25,25^FDVolume^FS
                ^FO680,960^A0,25,25^FDTotal Volume^FS
                ^FO250,570^GB1200,1,1^FS
                ^FO250,630^GB1200,1,1^FS
                ^FO250,690^GB1200,1,1^FS
                ^FO250,750^GB1200,1,1^FS
                ^FO250,810^GB1200,1,1^FS
                ^FO250,870^GB1200,1,1^FS
                ^FO250,930^GB1200,1,1^FS
                ^FO250,990^GB1200,1,1^FS

                ^FO250,590^A0,25,25^FD{TypeOfMail1}^FS
                ^FO250,655^A0,25,25^FD{TypeOfMail2}^FS
                ^FO250,715^A0,25,25^FD{TypeOfMail3}^FS
                ^FO250,775^A0,25,25^FD{TypeOfMail4}^FS
                ^FO250,835^A0,25,25^FD{TypeOfMail5}^FS
                ^FO250,895^A0,25,25^FD{TypeOfMail6}^FS
                ^FO1075,590^A0,25,25^FD{Volume1}^FS
                ^FO1075,655^A0,25,25^FD{Volume2}^FS
                ^FO1075,715^A0,25,25^FD{Volume3}^FS
                ^FO1075,775^A0,25,25^FD{Volume4}^FS
                ^FO1075,835^A0,25,25^FD{Volume5}^FS
                ^FO1075,895^A0,25,25^FD{Volume6}^FS
                ^FO1075,955^A0,25,25^FD{TotalVolume}^FS

                ^FO50,1020^A0,25,25^FD*Start time for products with service guarantees will begin when mail arrives at the local Post Office^FS
                ^FO200,1045^A0,25,25^FDand items receive individual processing and acceptance scans^FS

                ^FO50,1120^GB1625,30,30^FS
                ^FO52,1124^A0,25,25^FDB. USPS Action^FS

                ^FO325,1200^A0,25,25^FDUSPS Employee: Please scan upon pickup or receipt of mail. Leave form with customer or in^FS
                ^FO700,1230^A0,25,25^FDcustomer's mail receptacle.^FS

                ^FO400,1400^GB950,15,15^FS
                ^FO700,1440^A0,60,70^FDUSPS SCAN^FS
                ^FO480,1500^BY5,2,225^BCN,,N,N,,A^FD{ElectronicFileNumber}^FS
                ^FO630,1750^A0,40,40^FD{FormatedElectronicFileNumber}^FS
                ^FO400,1800^GB950,15,15^FS

                ^FO50,2150^GB1625,1,1^FS
                ^FO50,2160^A0,25,25^FDPS Form 5630, PSN 7530-08-00-4335, July 5, 2006^FS

                ^XZ
            """;
    }
}
